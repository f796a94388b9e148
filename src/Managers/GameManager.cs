/*
 * Holds the shared game state, reached through the static instance that Awake sets before any
 * Start runs. It records which fix types have been used, counts them down to unlock powers, sets
 * the screen interference from hp and checks whether every listed bug is done.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    
    public static GameManager instance;

    /// <summary>
    /// BugTypeDone lowers this count by one and unlocks a power at each even value. From 4, the
    /// count goes to 3 (nothing), 2 (INSTANTIATE, since 2/2 is 1), 1 (nothing) and 0 (ADD FORCE).
    /// </summary>
    public int bugForPowers = 4;

    public PlayerController player;

    bool level1Cleard = false;

    /// <summary>
    /// CheckAllDone returns true when this list is empty.
    /// </summary>
    public List<Bug> gameBugs;

    //GraphichEffects
    public MeshRenderer interference;
    public GameObject particle;

    public bool scaleBug = false;
    public bool rotateBug = false;
    public bool materialBug = false;
    public bool destroyBug = false;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// hp 3, 2 and 1 map to 1, 2 and 3 before scaling, giving an intensity of 0.01, 0.02 or 0.03.
    /// Full hp gives 0.
    /// </summary>
    public void SetInterference(int hp)
    {
        if (hp > 0)
        {
            this.LerpInterference(4 - hp);
        }
        else
        {

        }
    }

    void LerpInterference(float value)
    {
        interference.material.SetFloat("_intencity", value / 100f);
    }

    /// <summary>
    /// Calls after every bug type cleared
    /// </summary>
    public void BugTypeDone()
    {
        // Called once per fix type, guarded by the four flags above.
        bugForPowers--;
        if (bugForPowers % 2 == 0)
        {
            UIManager.uIInstance.AddNewPower();
            if (bugForPowers / 2 == 1)
            {
                player.stringToSay.Add("INSTANTIATE");
                player.stringToSay.Add("''You fixed 2 types of bug and obtained the ability to create copies of yourself in some special places''");
                
                player.stringToSay.Add("Perfect, this can help me get out of here");
                player.stringToSay.Add("''You can open the powers debug mode with left ctrl''");
            }
            else
            {
                player.stringToSay.Add("ADD FORCE");
                player.stringToSay.Add("You correct 4 types of bug and obtained the ability to use your strength and move some objects");
                
                player.stringToSay.Add("Wow, At least I thought I could do that already…");

                
            }
        }
    }

    /// <summary>
    /// Returns false at the first bug that is not done.
    /// </summary>
    public bool CheckAllDone()
    {
        for (int i = 0; i < gameBugs.Count; i++)
        {
            if (gameBugs[i].done == false) return false;
        }

        return true;
    }
}

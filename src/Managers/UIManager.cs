/*
 * Draws the game's UI through the static uIInstance, which is set in Start. It runs two menus, fix
 * commands and powers. commands and powers hold every icon in unlock order, the active lists hold
 * the unlocked front part, and a counter marks the highlight. Highlighting enables only the
 * selected icon's Image while all unlocked icons stay active. It also drives the dialogue balloon,
 * the health bar and the end screens, which share one countdown timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager uIInstance;
    public GameObject interactionsPanel;
    public GameObject powersPanel;

    //Counters
    public int commandCounter = 0;
    /// <summary>
    /// The highlighted index in activePowers, kept within 0 to Count-1 by PowerMoveUp and
    /// PowerMoveDown.
    /// </summary>
    public int powersCounter = 0;

    /// <summary>
    /// Order must match the indices in PlayerController.Select: Scale, Rotate, Destroy, Material,
    /// Change State.
    /// </summary>
    public List<Image> commands;
    public List<Image> powers;

    /// <summary>
    /// Always the first Count entries of commands, because AddNewFix takes the next one by index.
    /// </summary>
    public List<Image> activeCommands = new List<Image>();
    public List<Image> activePowers = new List<Image>();


    //String
    public Text baloonText;
    public Image baloon;

    //Stats Bar
    public Image healthBar;
    public Text healthText;

    //Death
    public GameObject deathPanel;
    public Text deathText;

    //Win
    public GameObject winPanel;
    public GameObject finalBaloon;
    public Text winText;

    //Timer
    public float timer = 7;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start rather than Awake, so other components use it from their Update.
        uIInstance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void AddNewFix()
    {
        // Example: with two commands unlocked, this adds commands[2], the Destroy icon.
        activeCommands.Add(commands[activeCommands.Count]);
    }

    public void AddNewPower()
    {
        // Powers unlock in list order, matching the indices in PlayerController.PowerSelect.
        activePowers.Add(powers[activePowers.Count]);
    }

    public void OpenInteractions()
    {
        interactionsPanel.SetActive(true);
        CheckSelections();
    }

    public void OpenPowers()
    {
        powersPanel.SetActive(true);
        CheckPowersSelections();
    }

    public void CloseInteractions()
    {
        interactionsPanel.SetActive(false);
    }

    public void ClosePowers()
    {
        powersPanel.SetActive(false);
    }

    /// <summary>
    /// Hiding every icon first means a locked icon stays hidden even if it was shown before.
    /// </summary>
    void CheckActiveFixes()
    {
        for (int i = 0; i < commands.Count; i++)
        {
            commands[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < activeCommands.Count; i++)
        {
            activeCommands[i].gameObject.SetActive(true);
        }
    }

    void CheckActivePowers()
    {
        for (int i = 0; i < powers.Count; i++)
        {
            powers[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < activePowers.Count; i++)
        {
            activePowers[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// For counter k, every unlocked icon's Image is disabled except index k. Example: with three
    /// unlocked and a counter of 1, icons 0 and 2 are disabled and icon 1 is enabled. A counter
    /// above 4 matches no case and leaves the highlights as they were.
    /// </summary>
    public void CheckSelections()
    {
        CheckActiveFixes();
        switch (commandCounter)
        {
            case 0:
                //Set Scale Bar
                for(int i = 0; i < activeCommands.Count; i++)
                {
                    if(i != 0)
                    {
                        activeCommands[i].enabled = false;
                    }
                    else
                    {
                        if (activeCommands.Count > 0)
                            activeCommands[i].enabled = true;
                    }
                }
                break;

            case 1:
                //Set Rotation Bar
                for (int i = 0; i < activeCommands.Count; i++)
                {
                    if (i != 1)
                    {
                        activeCommands[i].enabled = false;
                    }
                    else
                        activeCommands[i].enabled = true;
                }
                break;

            case 2:
                //Set Destroy Bar
                for (int i = 0; i < activeCommands.Count; i++)
                {
                    if (i != 2)
                    {
                        activeCommands[i].enabled = false;
                    }
                    else
                        activeCommands[i].enabled = true;
                }
                break;

            case 3:
                //Set Material Bar
                for (int i = 0; i < activeCommands.Count; i++)
                {
                    if (i != 3)
                    {
                        activeCommands[i].enabled = false;
                    }
                    else
                        activeCommands[i].enabled = true;
                }
                break;

            case 4:
                //Change State
                for (int i = 0; i < activeCommands.Count; i++)
                {
                    if (i != 4)
                    {
                        activeCommands[i].enabled = false;
                    }
                    else
                        activeCommands[i].enabled = true;
                }
                break;
        }
    }


    /// <summary>
    /// Uses the same highlighting as CheckSelections, for the two power slots.
    /// </summary>
    public void CheckPowersSelections()
    {
        CheckActivePowers();
        switch (powersCounter)
        {
            case 0: //Instantiate Object
                for (int i = 0; i < activePowers.Count; i++)
                {
                    if (i != 0)
                    {
                        activePowers[i].enabled = false;
                    }
                    else
                        activePowers[i].enabled = true;
                }
                break;

            case 1: //Boss-Add Force
                for (int i = 0; i < activePowers.Count; i++)
                {
                    if (i != 1)
                    {
                        activePowers[i].enabled = false;
                    }
                    else
                        activePowers[i].enabled = true;
                }
                break;
        }
    }

    public void MoveUp()
    {
        // Stops at the first entry.
        if (commandCounter > 0)
        {
            commandCounter--;
        }
        CheckSelections();
    }

    public void MoveDown()
    {
        // Stops at the last unlocked entry. With none unlocked, Count-1 is -1, so the counter
        // stays put.
        if (commandCounter < activeCommands.Count-1)
        {
            commandCounter++;
        }
        CheckSelections();
    }

    public void PowerMoveUp()
    {
        if (powersCounter > 0)
        {
            powersCounter--;
        }
        CheckPowersSelections();
    }

    public void PowerMoveDown()
    {
        if (powersCounter < activePowers.Count - 1)
        {
            powersCounter++;
        }
        CheckPowersSelections();
    }

    public void Select()
    {
        // -1 falls to the default case in PlayerController.Select.
        if(activeCommands.Count > 0)
            GameManager.instance.player.Select(commandCounter);
        else
            GameManager.instance.player.Select(-1);
        // The panel closes after the player has handled the choice.
        CloseInteractions();
    }

    public void PowerSelect()
    {
        GameManager.instance.player.PowerSelect(powersCounter);
        ClosePowers();
    }

    /// <summary>
    /// PlayerController calls this every frame while a line is waiting.
    /// </summary>
    public void Talk(string s)
    {
        baloonText.text = s;
        baloonText.enabled = true;
        baloon.enabled = true;
    }

    public void StopTalk()
    {
        baloon.enabled = false;
        baloonText.enabled = false;
    }

    /// <summary>
    /// Health is shown as a video quality from 4K down to 144p. Values outside 1 to 4 leave the bar
    /// unchanged.
    /// </summary>
    public void SetHealthBar(int hp)
    {
        switch (hp)
        {
            case 1:
                healthBar.color = Color.red;
                healthText.text = "144p";
                break;

            case 2:
                healthBar.color = new Color(1, 0.5f, 0);
                healthText.text = "420p";
                break;

            case 3:
                healthBar.color = Color.yellow;
                healthText.text = "1080p";
                break;

            case 4:
                healthBar.color = Color.green;
                healthText.text = "4K";
                break;
        }
    }

    /// <summary>
    /// Called every frame while the player is dead. From 7, the whole seconds left are shown: a
    /// timer of 6.5 shows 6, and 1.4 shows 1. Quit is requested once the timer falls between 0 and
    /// 1. Application.Quit has no effect in the Editor.
    /// </summary>
    public void Die()
    {
        deathPanel.SetActive(true);

        timer -= Time.deltaTime;

        if (timer > 6)
        {
            deathText.text = "Game over, you lost. The game will crash in 6...";
        }
        else if (timer > 5)
        {
            deathText.text = "Game over, you lost. The game will crash in 5...";
        }
        else if (timer > 4)
        {
            deathText.text = "Game over, you lost. The game will crash in 4...";
        }
        else if (timer > 3)
        {
            deathText.text = "Game over, you lost. The game will crash in 3...";
        }
        else if (timer > 2)
        {
            deathText.text = "Game over, you lost. The game will crash in 2...";
        }
        else if (timer > 1)
        {
            deathText.text = "Game over, you lost. The game will crash in 1...";
        }
        else if (timer > 0)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Shares timer with Die, so the game quits about 7 seconds after the first call.
    /// </summary>
    public void NiceEnding()
    {
        winPanel.SetActive(true);

        timer -= Time.deltaTime;

        finalBaloon.SetActive(true);

        if (timer <= 0)
        {
            Application.Quit();
        }
    }
}

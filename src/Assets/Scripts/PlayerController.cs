/*
 * A state machine drives the player. Every frame, Update reads input for the current PlayerState:
 * move or open powers in Idle, browse a menu in Interacting or Powering, page through dialogue in
 * Talking. Other scripts append lines to stringToSay, and the player enters Talking whenever lines
 * are waiting in Idle. Menus are drawn by UIManager, which calls back Select or PowerSelect with
 * the highlighted index. Select applies the fix to the bug that set bugSelected. hp runs from 4
 * down; at 0 the player becomes Dead, which ChangeState never leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public GameObject frontSprite;
    public GameObject backSprite;

    /// <summary>
    /// Prefab spawned by the first power.
    /// </summary>
    public GameObject playerCopy;

    /// <summary>
    /// Set in Start from this object's Rigidbody2D.
    /// </summary>
    [HideInInspector]
    public Rigidbody2D rb;

 
    public float movementSpeed = 10f;
    /// <summary>
    /// SetHealthBar only has entries for the values 1 to 4.
    /// </summary>
    public int hp = 4;

    public PlayerState playerState = PlayerState.Idle;

    /// <summary>
    /// A first-in, first-out queue of dialogue lines. Element 0 is shown, and Submit removes it.
    /// </summary>
    public List<string> stringToSay;

    public bool end = false;

    /// <summary>
    /// Read when the dialogue queue empties: endGame leads to death and goodEndGame to the win
    /// screen.
    /// </summary>
    public bool endGame = false;
    public bool goodEndGame = false;


    //Debug Powers
    public bool addForceNow;
    public bool skillBarActive = false;
    public Image battleSkillBar;

    //BUGS
    public Bug bugSelected;


    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }


    // Update is called once per frame
    void Update()
    {
        // Die counts its own timer down by deltaTime, so it must run every frame while the player
        // is dead.
        if(playerState == PlayerState.Dead)
        {
            UIManager.uIInstance.Die();
        }

        UIManager.uIInstance.SetHealthBar(hp);

        //Checks current state
        if (playerState == PlayerState.Idle)
        {
            // Dialogue comes before movement and menus. The Talking block below is a separate if,
            // so the first line appears in the same frame.
            if (stringToSay.Count > 0)
            {
                ChangeState(PlayerState.Talking);
                
            }
            else if (!endGame)
            {
                // Velocity is zeroed because Move is not called outside Idle, so the player would
                // otherwise keep sliding.
                if (Input.GetButtonDown("Fire1"))
                {
                    ChangeState(PlayerState.Powering);
                    UIManager.uIInstance.OpenPowers();

                    rb.velocity = new Vector2(0, 0);
                }
                else
                    Move(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            }
        }
        else if (playerState == PlayerState.Interacting)
        {
            // GetButtonDown gives one step per press, and the sign of the axis picks the
            // direction.
            if (Input.GetButtonDown("Vertical"))
            {
                if (Input.GetAxis("Vertical") > 0)
                {
                    UIManager.uIInstance.MoveUp();
                }
                else
                {
                    UIManager.uIInstance.MoveDown();
                }
            }

            if (Input.GetButtonDown("Submit"))
            {
                UIManager.uIInstance.Select();
            }

            if(Input.GetButtonDown("Cancel"))
            {
                CloseInteraction();
            }
        }else if (playerState == PlayerState.Powering)
        {
            if (Input.GetButtonDown("Vertical"))
            {
                if (Input.GetAxis("Vertical") > 0)
                {
                    UIManager.uIInstance.PowerMoveUp();
                }
                else
                {
                    UIManager.uIInstance.PowerMoveDown();
                }
            }

            if (Input.GetButtonDown("Submit"))
            {
                UIManager.uIInstance.PowerSelect();
            }

            if (Input.GetButtonDown("Cancel"))
            {
                ClosePowers();
            }
        }

        //String Manager
        if(playerState == PlayerState.Talking)
        {
            // In an ending the state stays Talking. endGame sets hp to 1 and calls TakeDamage,
            // which takes hp to 0 and the state to Dead. goodEndGame calls NiceEnding every frame
            // so its timer can run out.
            if(stringToSay.Count == 0)
            {
                if (endGame)
                {
                    hp = 1;
                    TakeDamage();
                }else if (goodEndGame)
                {
                    UIManager.uIInstance.NiceEnding();
                }
                else
                {
                    UIManager.uIInstance.StopTalk();
                    ChangeState(PlayerState.Idle);
                }
            }
            else
            {
                UIManager.uIInstance.Talk(stringToSay[0]);
            }

            if (Input.GetButtonDown("Submit"))
            {
                stringToSay.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Dead is final: no later call can change it.
    /// </summary>
    public void ChangeState(PlayerState newState)
    {
        if (playerState != PlayerState.Dead)
            this.playerState = newState;
    }
    
    public void AddNewFix()
    {
        UIManager.uIInstance.AddNewFix();
    }

    /// <summary>
    /// Velocity is set rather than added, so the player stops as soon as input stops. With the
    /// default speed of 10, full diagonal input gives a speed of about 14.1.
    /// </summary>
    public void Move(float x, float y)
    {
        rb.velocity = new Vector2(x * movementSpeed, y * movementSpeed);
        AnimationManager(x, y);
    }

    /// <summary>
    /// Example: hp 4 becomes 3, the bar turns yellow and the interference is set to (4-3)/100 =
    /// 0.01. At 0 or below, the bar and interference are left as they were.
    /// </summary>
    public void TakeDamage()
    {
        hp -= 1;

        if(hp <= 0)
        {
            ChangeState(PlayerState.Dead);
        }

        UIManager.uIInstance.SetHealthBar(hp);
        GameManager.instance.SetInterference(hp);
    }


    /// <summary>
    /// y chooses between the front and back sprite, and the sign of x flips them horizontally. A
    /// zero on either axis keeps the last facing. The back sprite is kept at half scale.
    /// </summary>
    public void AnimationManager(float x, float y)
    {
        if (y > 0)
        {
            frontSprite.SetActive(false);
            backSprite.SetActive(true);
        }
        else if (y < 0)
        {
            frontSprite.SetActive(true);
            backSprite.SetActive(false);
        }

        if (x > 0)
        {
            frontSprite.transform.localScale = new Vector3(1, 1, 1);
            backSprite.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        }
        else if (x < 0)
        {
            frontSprite.transform.localScale = new Vector3(-1, 1, 1);
            backSprite.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
        }
    }

    /// <summary>
    /// Called by Bug when OpenBar is pressed inside its trigger.
    /// </summary>
    public void Interact()
    {
        rb.velocity = new Vector2(0, 0);
        UIManager.uIInstance.OpenInteractions();

        ChangeState(PlayerState.Interacting);
    }

    public void CloseInteraction()
    {
        UIManager.uIInstance.CloseInteractions();

        ChangeState(PlayerState.Idle);
    }

    public void ClosePowers()
    {
        UIManager.uIInstance.ClosePowers();

        ChangeState(PlayerState.Idle);
    }


    /// <summary>
    /// Called by UIManager.Select with the highlighted index, or with -1 when no command is
    /// unlocked. Indices 0 to 4 follow the menu order Scale, Rotate, Destroy, Material, Change
    /// State. A wrong fix can kill the player, and the later ChangeState(Idle) then has no effect.
    /// Nothing happens when no bug is selected.
    /// </summary>
    public void Select(int selection)
    {
        if (bugSelected != null)
        {
            switch (selection)
            {
                case 0: //Scale
                    bugSelected.Scale();
                    ChangeState(PlayerState.Idle);
                    break;

                case 1: //Rotate
                    bugSelected.Rotate();
                    ChangeState(PlayerState.Idle);
                    break;

                case 2: //Destroy
                    bugSelected.Destroy();
                    ChangeState(PlayerState.Idle);
                    break;

                case 3: //Material
                    bugSelected.ApplyMaterial();
                    ChangeState(PlayerState.Idle);
                    break;

                case 4: //Change State
                    bugSelected.ChangeState();
                    ChangeState(PlayerState.Idle);
                    break;

                default: //Undefined
                    ChangeState(PlayerState.Idle);
                    break;
            }
        }
    }

    /// <summary>
    /// Index 0 spawns a copy of the player. Index 1 opens a push window through the AddForce
    /// coroutine.
    /// </summary>
    public void PowerSelect(int selection)
    {
        if (UIManager.uIInstance.activePowers.Count > 0)
        {
            switch (selection)
            {
                case 0: //Instantiate Player Copy
                    Instantiate(playerCopy, transform.position, Quaternion.identity);
                    ChangeState(PlayerState.Idle);
                    break;

                case 1: //Add Force
                    StartCoroutine("AddForce");
                    ChangeState(PlayerState.Idle);
                    break;
            }
        }
        else
        {
            ChangeState(PlayerState.Idle);
        }
    }

    
    /// <summary>
    /// For half a second, the first pushable bug the player is touching takes addForceNow and
    /// clears it.
    /// </summary>
    IEnumerator AddForce()
    {
        addForceNow = true;

        yield return new WaitForSeconds(0.5f);

        addForceNow = false;
    }
}

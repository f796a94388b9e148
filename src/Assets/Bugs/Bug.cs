/*
 * Lets the player repair an object whose flags list what is wrong with it, and lets some objects
 * be pushed onto a pillar. While the player stands in the BoxCollider2D trigger and presses
 * OpenBar, the player opens the fix menu and this bug becomes bugSelected. The chosen fix then
 * calls Scale, Rotate, Destroy, ApplyMaterial or ChangeState. A fix that matches a set flag
 * corrects the object, clears that flag and calls CheckIfDone; a fix that does not match costs the
 * player one hp. Update stores OpenBar presses and FixedUpdate hands them on, so every trigger
 * callback in one physics step sees the same press.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The required BoxCollider2D is the interaction area that OnTriggerStay2D reacts to, and
/// CheckIfDone switches it off.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class Bug : MonoBehaviour
{
    /// <summary>
    /// Each problem flag is cleared by its own fix. CheckIfDone counts the bug as done only when
    /// every flag here and canAddForce are false.
    /// </summary>
    [Header("Bugs")]
    public bool scaleProblem = false;
    public bool rotationProblem = false;
    public bool missingMaterialProblem = false;
    public bool toDestroy = false;
    public bool changeStateProblem = false;

    /// <summary>
    /// While true, the player's push power moves this object. Update clears it once the object sits
    /// exactly on the pillar.
    /// </summary>
    public bool canAddForce = false;
    bool moving = false;

    /// <summary>
    /// These flags choose the dialogue CheckIfDone queues. They are tested in the order listed, and
    /// only the first true one is used. boss is what makes ChangeState start the final scene.
    /// </summary>
    [Space(10)]
    public bool firstWaterWell = false;
    public bool firstTree = false;
    public bool firstMaterialHouse = false;
    public bool marioTube = false;
    public bool wakawaka = false;
    public bool boss = false;


    [Header("Fixes")]
    public Vector3 rightScale;
    /// <summary>
    /// Euler angles in degrees, copied into localEulerAngles by Rotate.
    /// </summary>
    public Vector3 rightRotation;
    /// <summary>
    /// ApplyMaterial assigns this to the MeshRenderer found in Start.
    /// </summary>
    public Material rightMaterial;
    MeshRenderer renderer;
    public SpriteRenderer spriteRenderer;

    //Boss
    public Animator bossAnim;

    /// <summary>
    /// Disabled by CheckIfDone, so a finished bug no longer reacts to the player standing in it.
    /// </summary>
    BoxCollider2D trigger;

    /// <summary>
    /// Destroy disables this, so a bug flagged toDestroy needs a PolygonCollider2D on the same
    /// object.
    /// </summary>
    PolygonCollider2D collider;

    /// <summary>
    /// Update compares the bug's x and y exactly with this object's. AddForce moves in steps of
    /// exactly one unit, so the pillar must lie a whole number of steps away from the bug's start.
    /// </summary>
    public GameObject pillar;

    /// <summary>
    /// Optional; it is deactivated when the pushed bug reaches the pillar.
    /// </summary>
    public GameObject wallToOpen;

    /// <summary>
    /// GameManager.CheckAllDone reads this flag.
    /// </summary>
    public bool done;

    //OpenBar pressed since the last physics step, and for this step's triggers
    bool openBarPressed = false;
    /// <summary>
    /// FixedUpdate copies openBarPressed into this field.
    /// </summary>
    bool openBarThisStep = false;

    /// <summary>
    /// GetComponent returns null when the component is missing. TryGetComponent sets its out field
    /// to null when nothing is found, so spriteRenderer and bossAnim set in the Inspector are
    /// replaced by what is on this object.
    /// </summary>
    void Start()
    {
        collider = GetComponent<PolygonCollider2D>();
        trigger = GetComponent<BoxCollider2D>();

        //Gets bug type
        TryGetComponent<MeshRenderer>(out renderer);
        TryGetComponent<SpriteRenderer>(out spriteRenderer);
        TryGetComponent<Animator>(out bossAnim);
    }

    private void Update()
    {
        //Keeps the press for the next physics step, which may not come every frame
        if (Input.GetButtonDown("OpenBar"))
        {
            openBarPressed = true;
        }

        // The exact float comparison works because AddForce adds or subtracts exactly 1. For
        // example, a bug at (2,3) pushed right reaches (3,3) and matches a pillar at (3,3).
        // canAddForce is cleared before CheckIfDone so that this bug can count as done.
        if (canAddForce && transform.position.x == pillar.transform.position.x && transform.position.y == pillar.transform.position.y)
        {
            canAddForce = false;
            CheckIfDone();

            if (wallToOpen)
            {
                wallToOpen.SetActive(false);
            }
        }
    }

    /// <summary>
    /// In Unity, FixedUpdate runs before the trigger callbacks of the same physics step. Copying
    /// and then clearing the press makes it last exactly one step. A press made in a frame with no
    /// physics step waits in openBarPressed until the next step.
    /// </summary>
    private void FixedUpdate()
    {
        openBarThisStep = openBarPressed;
        openBarPressed = false;
    }

    //Set the function to presss
    private void OnTriggerStay2D(Collider2D other)
    {
        //Checks if collides with the player
        if (other.gameObject.tag == "Player")
        {
            // The menu opens only from Idle. bugSelected is set so that PlayerController.Select
            // acts on this bug.
            if (GameManager.instance.player.playerState != PlayerState.Interacting && openBarThisStep && GameManager.instance.player.playerState == PlayerState.Idle)
            {
                GameManager.instance.player.Interact();
                GameManager.instance.player.bugSelected = this;
            }
            else if(GameManager.instance.player.addForceNow && canAddForce)
            {
                // OnTriggerStay2D fires every physics step. Clearing the flag here limits each use
                // of the power to one push.
                GameManager.instance.player.addForceNow = false;

                // These are offsets from the player to the bug. The bug moves away from the player
                // along the axis with the larger offset. Example: bug at (0,0) and player at
                // (0.2,0.8) gives relPosY -0.8 and relPosX -0.2, so -0.8 < -0.2 and the bug moves
                // down. When both offsets have the same size, every branch picks the horizontal
                // push.
                float relPosY = transform.position.y - GameManager.instance.player.transform.position.y;
                float relPosX = transform.position.x - GameManager.instance.player.transform.position.x;

                // A negative relPosY means the player is above the bug.
                if (relPosY < 0)
                {
                    if (relPosX < 0)
                    {
                        if (relPosY < relPosX)//DROPPED UP
                        {
                            AddForce(Vector2.down);
                        }
                        else//DROPPED RIGHT
                        {
                            AddForce(Vector2.left);
                        }
                    }
                    else
                    {
                        if (Mathf.Abs(relPosY) > relPosX) //DROPPED UP
                        {
                            AddForce(Vector2.down);
                        }
                        else//DROPPED LEFT
                        {
                            AddForce(Vector2.right);
                        }
                    }
                }
                else
                {
                    if (relPosX > 0)
                    {
                        if (relPosY > relPosX)//DROPPED DOWN
                        {
                            AddForce(Vector2.up);
                        }
                        else//DROPPED LEFT
                        {
                            AddForce(Vector2.right);
                        }
                    }
                    else
                    {
                        if (relPosY > Mathf.Abs(relPosX)) //DROPPED DOWN
                        {
                            AddForce(Vector2.up);
                        }
                        else//DROPPED RIGHT
                        {
                            AddForce(Vector2.left);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Preforms the rotation action on the bug
    /// </summary>
    public void Rotate()
    {
        // A correct rotation clears bugSelected and calls CheckIfDone. A wrong one only damages
        // the player, and the flag and selection stay as they were.
        if (rotationProblem)
        {
            transform.localEulerAngles = rightRotation;
            rotationProblem = false;

            GameManager.instance.player.bugSelected = null;
            CheckIfDone();

            // rotateBug makes BugTypeDone count the rotation fix type once, however many bugs are
            // rotated.
            if (!GameManager.instance.rotateBug)
            {
                GameManager.instance.rotateBug = true;
                GameManager.instance.BugTypeDone();
            }
        }
        else
        {
            GameManager.instance.player.TakeDamage();
        }
    }


    /// <summary>
    /// Preforms the size action on the bug
    /// </summary>
    public void Scale()
    {
        // Follows the same pattern as Rotate, guarded by scaleBug.
        if (scaleProblem)
        {
            transform.localScale = rightScale;
            scaleProblem = false;

            GameManager.instance.player.bugSelected = null;
            CheckIfDone();

            if (!GameManager.instance.scaleBug)
            {
                GameManager.instance.scaleBug = true;
                GameManager.instance.BugTypeDone();
            }
        }
        else
        {
            GameManager.instance.player.TakeDamage();
        }
    }

    public void ApplyMaterial()
    {
        if (missingMaterialProblem)
        {
            // The MeshRenderer comes from Start, so a bug flagged missingMaterialProblem needs one
            // on the same object.
            renderer.material = rightMaterial;
            missingMaterialProblem = false;

            GameManager.instance.player.bugSelected = null;
            CheckIfDone();

            if (!GameManager.instance.materialBug)
            {
                GameManager.instance.materialBug = true;
                GameManager.instance.BugTypeDone();
            }
        }
        else
        {
            GameManager.instance.player.TakeDamage();
        }
    }

    /// <summary>
    /// The object is hidden instead of removed. Renderers and the polygon collider are switched
    /// off, but the object stays in GameManager.gameBugs, so CheckAllDone can still read done.
    /// </summary>
    public void Destroy()
    {
        if (toDestroy)
        {
            if (spriteRenderer != null) spriteRenderer.enabled = false;
            if(renderer != null) renderer.enabled = false;
            collider.enabled = false;
            toDestroy = false;
            
            GameManager.instance.player.bugSelected = null;
            CheckIfDone();

            if (!GameManager.instance.destroyBug)
            {
                GameManager.instance.destroyBug = true;
                GameManager.instance.BugTypeDone();
            }
        }
        else
        {
            GameManager.instance.player.TakeDamage();
        }
    }

    /// <summary>
    /// Only the four exact unit vectors move the bug; any other direction does nothing. A ray of
    /// length 1.5 from the bug's centre checks the next cell. Any hit on a collider of another
    /// object cancels the move. Whether trigger colliders count follows the project's Physics2D
    /// query settings. The move sets transform.position directly rather than using physics.
    /// </summary>
    public void AddForce(Vector2 direction)
    {
        if(direction == Vector2.up)
            {
            RaycastHit2D[] hit = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y), direction, 1.5f);

            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider.gameObject != gameObject) return;
            }

            moving = false;
            transform.position = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);

            moving = true;
        }
        else if (direction == Vector2.down)
        {
            RaycastHit2D[] hit = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y), direction, 1.5f);

            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider.gameObject != gameObject) return;
            }

            moving = false;
            transform.position = new Vector3(transform.position.x, transform.position.y - 1, transform.position.z);

            moving = true;
        }
        else if (direction == Vector2.left)
        {
            RaycastHit2D[] hit = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y), direction, 1.5f);

            for (int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider.gameObject != gameObject) return;
            }

            moving = false;
            transform.position = new Vector3(transform.position.x - 1, transform.position.y, transform.position.z);

            moving = true;
        }
        else if (direction == Vector2.right)
        {

            RaycastHit2D[] hit = Physics2D.RaycastAll(new Vector2(transform.position.x, transform.position.y), direction, 1.5f);

            for(int i = 0; i < hit.Length; i++)
            {
                if (hit[i].collider.gameObject != gameObject) return;
            }

            moving = false;
            transform.position = new Vector3(transform.position.x + 1, transform.position.y, transform.position.z);

            moving = true;
        }
    }

    /// <summary>
    /// The final scene needs the boss flag; every other bug treats this command as a wrong fix.
    /// </summary>
    public void ChangeState()
    {
        if (boss)
        {
            // The coroutine is started by name, so the string must match the method name
            // FinalScene.
            StartCoroutine("FinalScene");
        }
        else
        {
            GameManager.instance.player.TakeDamage();
        }
    }

    /// <summary>
    /// The player is flagged as ended, the boss animator is set to speed 1 and "Alive" is
    /// triggered. After three seconds, CheckAllDone chooses the ending. The good ending queues one
    /// line and sets goodEndGame. Otherwise the boss attacks and endGame is set; once those lines
    /// are read, PlayerController turns endGame into death.
    /// </summary>
    public IEnumerator FinalScene()
    {
        GameManager.instance.player.end = true;

        bossAnim.speed = 1;
        bossAnim.SetTrigger("Alive");

        yield return new WaitForSeconds(3f);

        if (GameManager.instance.CheckAllDone())
        {
            GameManager.instance.player.stringToSay.Add("I wouldn’t want to be the poor guy who’s gonna have to deal with this.");
            GameManager.instance.player.goodEndGame = true;
        }
        else
        {
            GameManager.instance.player.stringToSay.Add("I wouldn’t want to be the poor guy who’s gonna have to deal with this.");
            bossAnim.SetTrigger("Attack");
            GameManager.instance.player.stringToSay.Add("Hey hey hey hey you’re a good beast, I’m not the one you have to face");
            GameManager.instance.player.stringToSay.Add("no no no NO NO AAAAAAH!!!");
            GameManager.instance.player.endGame = true;
        }
    }

    /// <summary>
    /// Called after each fix that succeeds and when the bug reaches the pillar. Nothing happens
    /// while any flag is still set.
    /// </summary>
    public void CheckIfDone()
    {
        if (!this.scaleProblem && !this.rotationProblem && !this.missingMaterialProblem && !this.toDestroy && !this.changeStateProblem && !this.canAddForce)
        {
            done = true;
            trigger.enabled = false;
            
            // A z of -5 puts the particle nearer the camera, which CameraRig holds at z -10, than
            // anything at z 0.
            Instantiate(GameManager.instance.particle, new Vector3(transform.position.x, transform.position.y, -5), Quaternion.identity);

            if (this.firstWaterWell)
            {
                // Talking never calls Move, so without this the player would keep drifting during
                // the dialogue that follows.
                GameManager.instance.player.rb.velocity = new Vector2(0, 0);

                // Unlocks the next command in the fix menu.
                GameManager.instance.player.AddNewFix();

                GameManager.instance.player.stringToSay.Add("Now that’s a well where you can fall in!");
                GameManager.instance.player.stringToSay.Add("What’s that thing in the bucket?");
                GameManager.instance.player.stringToSay.Add("ROTATE");
                GameManager.instance.player.stringToSay.Add("''You obtained the knowledge to rotate objects andset them in the right position''");

                GameManager.instance.player.stringToSay.Add("Another fixbook! This game doesn’t suck so much after all");
            }
            else if (this.firstTree)
            {
                GameManager.instance.player.stringToSay.Add("Now that’s a tree where you can hang yourself!...Ok, maybe i should stop with this black humor");
            }
            else if (this.firstMaterialHouse)
            {
                GameManager.instance.player.stringToSay.Add("In my opinion purple was prettier, but I don’t decide here!");
            }
            else if (this.marioTube)
            {
                GameManager.instance.player.stringToSay.Add("Mammamia");
            }
            else if (this.wakawaka)
            {
                GameManager.instance.player.stringToSay.Add("WAKKA WAKKA WAKKA. Damn...I always hated these things");
            }
        }
    }
}

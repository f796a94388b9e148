/*
 * Builds one level of the game in code and drives it frame by frame. The constructor starts a
 * scene and places the level's objects left to right by x in play order. It wires the game
 * scripts' fields to one another and keeps the placed objects in map, the bugs in bugs and the six
 * InstantiatePillar objects in pillars, so a host can read them. Run steps the engine in fixed
 * frames until the game asks to quit, and Press and Move set buttons and axes around calls to Run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// One small level of the game's own scripts, each field set as the inspector would set it,
// and the host's input: buttons pressed, axes held, frames stepped
public class Level
{
    /// <summary>
    /// The length of every engine step in seconds; one second of Run is round(1 / 0.02) = 50
    /// frames.
    /// </summary>
    public const float Frame = 0.02f;

    public GameManager gameManager;
    public UIManager ui;
    public PlayerController player;
    public Spawn spawn;
    public Camera cam;
    /// <summary>
    /// Each is set once in the constructor and read by Program to describe the bugs; boss is kept
    /// out of the game manager's list below.
    /// </summary>
    public Bug well, tree, tube, house, wakawaka, boss;
    /// <summary>
    /// Every Bug made by MakeBug, in the order made; Program prints one screen line for each.
    /// </summary>
    public List<Bug> bugs = new List<Bug>();
    /// <summary>
    /// The six pillars in creation order; Program reports which of them currently hold their open
    /// material.
    /// </summary>
    public List<InstantiatePillar> pillars = new List<InstantiatePillar>();
    public GameObject gate, wall;
    /// <summary>
    /// Every object made through Place, in creation order, which Program prints as the map at
    /// start.
    /// </summary>
    public List<GameObject> map = new List<GameObject>();

    public Level()
    {
        // Called before any object is made, since each new GameObject adds itself to the engine as
        // it is created.
        Engine.NewScene();

        // The level, in the order it is played
        Area("Intro", 3, "Where am I? Everything here looks broken...", "Maybe I can fix it. Let’s look around");
        // Each fixbook, area and bug sits on y 0 at a larger x than the one before, so walking
        // right meets them in play order.
        Fixbook("Scale", 6, "''You obtained the knowledge to change the size of objects''");
        well = MakeBug("Well", 10, 1.5f);
        well.firstWaterWell = well.scaleProblem = true;
        // The well starts at twice its rightScale in x and y, and the tree below starts turned 90
        // degrees on z.
        well.transform.localScale = new Vector3(2, 2, 1);
        well.rightScale = new Vector3(1, 1, 1);
        tree = MakeBug("Tree", 15, 3);
        tree.firstTree = tree.rotationProblem = true;
        tree.transform.localEulerAngles = new Vector3(0, 0, 90);
        Fixbook("Destroy", 19, "''You obtained the knowledge to destroy objects that should not be there''");
        tube = MakeBug("Tube", 23, 3);
        tube.marioTube = tube.toDestroy = true;
        // Only the tube and the house get a renderer; Program shows a bug as hidden when its
        // renderer is disabled, and a bug without one never is.
        tube.gameObject.AddComponent<SpriteRenderer>();
        Fixbook("Material", 27, "''You obtained the knowledge to give objects their missing material''");
        house = MakeBug("House", 31, 3);
        house.firstMaterialHouse = house.missingMaterialProblem = true;
        house.gameObject.AddComponent<MeshRenderer>();
        // The house's MeshRenderer keeps a null material, which Program prints as missing, while
        // rightMaterial holds the one it is meant to get.
        house.rightMaterial = new Material("House");
        wakawaka = MakeBug("Wakawaka", 35, 3);
        wakawaka.wakawaka = wakawaka.canAddForce = true;
        wakawaka.pillar = Place("Wakawaka Pillar", 37, 0);
        wakawaka.pillar.AddComponent<Pillar>();
        wall = Place("Wall", 39, 0);
        wakawaka.wallToOpen = wall;
        for (int i = 0; i < 6; i++)
        {
            // Two rows of three: x is 42 + (i % 3) * 2, so i 0 to 2 give 42, 44, 46 at y 0 and i 3
            // to 5 give the same x at y -3, named Pillar 1 to Pillar 6.
            var pillar = Place("Pillar " + (i + 1), 42 + i % 3 * 2, i < 3 ? 0 : -3).AddComponent<InstantiatePillar>();
            Box(pillar.gameObject, 1, true);
            pillar.gameObject.AddComponent<MeshRenderer>();
            pillar.open = new Material("Open");
            pillar.closed = new Material("Closed");
            pillars.Add(pillar);
        }
        // Only the first pillar is linked to the other five and to the gate; the rest get no
        // links.
        pillars[0].pillar2 = pillars[1];
        pillars[0].pillar3 = pillars[2];
        pillars[0].pillar4 = pillars[3];
        pillars[0].pillar5 = pillars[4];
        pillars[0].pillar6 = pillars[5];
        // The same gate object goes to the first pillar and into gate, where Program reads whether
        // it is active.
        gate = pillars[0].gate = Place("Gate", 49, 0);
        Fixbook("Change State", 52, "''You obtained the knowledge to change the state of things''");
        // Made with no messages, so its list is empty; only finalText is set.
        Area("Final Text", 55).finalText = true;
        boss = MakeBug("Boss", 59, 3);
        boss.boss = true;
        // Speed starts at 0; Program prints the boss animator's speed and every trigger it has
        // been sent.
        boss.gameObject.AddComponent<Animator>().speed = 0;

        // Player, its copy and the camera, after the bugs so that it sees their lines in the same frame
        var playerObject = Place("Player", 0, 0);
        // Both the player and its copy carry the Player tag, a Rigidbody2D and the same 0.8 solid
        // box.
        playerObject.tag = "Player";
        playerObject.AddComponent<Rigidbody2D>();
        Box(playerObject, 0.8f, false);
        player = playerObject.AddComponent<PlayerController>();
        player.stringToSay = new List<string>();
        player.frontSprite = new GameObject("Player Front");
        player.backSprite = new GameObject("Player Back");
        // Only the front sprite starts active; Program reads backSprite's state to print back or
        // front.
        player.backSprite.SetActive(false);
        player.playerCopy = Engine.Prefab("PlayerCopy");
        player.playerCopy.tag = "Player";
        player.playerCopy.AddComponent<Rigidbody2D>();
        Box(player.playerCopy, 0.8f, false);
        player.playerCopy.AddComponent<PlayerCopy>();
        // The player starts inactive, so Program prints it as hidden until a script activates it.
        playerObject.SetActive(false);

        var camera = Place("Camera", 0, 0);
        cam = camera.AddComponent<Camera>();
        camera.AddComponent<CameraRig>().cam = cam;

        // Managers and the screen
        gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.player = player;
        gameManager.particle = Engine.Prefab("Particle");
        gameManager.interference = new GameObject("Interference").AddComponent<MeshRenderer>();
        gameManager.interference.material = new Material("Interference");
        // The interference value starts at 0, which Program prints.
        gameManager.interference.material.SetFloat("_intencity", 0);
        // The five bugs to be fixed; the boss is not among them.
        gameManager.gameBugs = new List<Bug> { well, tree, tube, house, wakawaka };

        ui = new GameObject("UI").AddComponent<UIManager>();
        // Panel makes each panel inactive, so the fixes, powers, death and win panels all start
        // closed.
        ui.interactionsPanel = Panel("Fixes Panel");
        // One Image per name, each on its own GameObject; Program lists these names when the panel
        // is open.
        ui.commands = Images("Scale", "Rotate", "Destroy", "Material", "Change State");
        ui.powersPanel = Panel("Powers Panel");
        ui.powers = Images("Instantiate", "Add Force");
        ui.baloon = NewImage("Balloon");
        // The balloon and its text start disabled, so Program prints the balloon as hidden.
        ui.baloon.enabled = false;
        ui.baloonText = NewText("Balloon Text", "");
        ui.baloonText.enabled = false;
        ui.healthBar = NewImage("Health Bar");
        ui.healthBar.color = Color.green;
        // The health text starts as 4K and the bar green, which Program's Colour reports as green.
        ui.healthText = NewText("Health Text", "4K");
        ui.deathPanel = Panel("Death Panel");
        ui.deathText = NewText("Death Text", "");
        ui.winPanel = Panel("Win Panel");
        ui.finalBaloon = Panel("Final Balloon");
        ui.winText = NewText("Win Text", "You fixed the game!");

        spawn = new GameObject("Spawn").AddComponent<Spawn>();
        spawn.panel = NewImage("Black Panel");
        // Opaque black: alpha 1, which Program prints as fade 1 at start.
        spawn.panel.color = new Color(0, 0, 0, 1);
    }

    /// <summary>
    /// Makes a named object at (x, y, 0) and adds it to map; every object of the level's layout
    /// goes through here.
    /// </summary>
    GameObject Place(string name, float x, float y)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, 0);
        map.Add(gameObject);
        return gameObject;
    }

    static BoxCollider2D Box(GameObject gameObject, float size, bool isTrigger)
    {
        // An existing BoxCollider2D is reused, so a second call on the same object resizes it
        // instead of adding another.
        var box = gameObject.GetComponent<BoxCollider2D>() ?? gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = isTrigger;
        // Returned so a caller can change it further, as Area does to make its box 1 wide and 3
        // tall.
        return box;
    }

    // A bug with its trigger box and a body collider
    Bug MakeBug(string name, float x, float size)
    {
        // Bugs always sit on y 0; the box is a trigger of the given size, and the
        // PolygonCollider2D is added with nothing set.
        var bug = Place(name, x, 0).AddComponent<Bug>();
        Box(bug.gameObject, size, true);
        bug.gameObject.AddComponent<PolygonCollider2D>();
        bugs.Add(bug);
        return bug;
    }

    TextArea Area(string name, float x, params string[] messages)
    {
        var area = Place(name, x, 0).AddComponent<TextArea>();
        Box(area.gameObject, 1, true).size = new Vector2(1, 3);
        // Copies the params array, so an area given no messages gets an empty list.
        area.messages = new List<string>(messages);
        return area;
    }

    void Fixbook(string fix, float x, string line)
    {
        var book = Place("Fixbook " + fix, x, 0).AddComponent<NewAbility>();
        Box(book.gameObject, 1, true);
        // Two lines: the fix's name upper-cased, such as CHANGE STATE, then the given text.
        book.message = new List<string> { fix.ToUpper(), line };
    }

    static GameObject Panel(string name)
    {
        var panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    static List<Image> Images(params string[] names)
    {
        var images = new List<Image>();
        foreach (var name in names)
        {
            images.Add(NewImage(name));
        }
        return images;
    }

    static Image NewImage(string name)
    {
        return new GameObject(name).AddComponent<Image>();
    }

    static Text NewText(string name, string text)
    {
        var component = new GameObject(name).AddComponent<Text>();
        component.text = text;
        return component;
    }

    // Frames with the input as it is, until the game asks to quit
    public void Run(float seconds)
    {
        // Rounds to whole frames: 1.5 s gives 75 frames and Frame gives 1, while a negative time
        // runs none.
        int frames = (int)Math.Round(seconds / Frame);
        // Checked before each frame, so the loop stops right after the frame that asked to quit.
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            Engine.Step(Frame);
        }
    }

    // The button down for one frame, then let go for one
    public void Press(string button, float vertical = 0)
    {
        Input.PressButton(button);
        // The vertical axis is set for the pressed frame only, which is how Program sends up and
        // down as a Vertical press with +1 or -1.
        Input.SetAxis("Vertical", vertical);
        Run(Frame);
        Input.SetAxis("Vertical", 0);
        Run(Frame);
    }

    // The axes held that long, then let go for one frame
    public void Move(float x, float y, float seconds)
    {
        // Both axes are held together for the whole time, and even a zero-second move still runs
        // the release frame.
        Input.SetAxis("Horizontal", x);
        Input.SetAxis("Vertical", y);
        Run(seconds);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        Run(Frame);
    }
}

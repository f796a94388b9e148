using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The example's level, spawned and played as the game is played: walked to, buttons pressed
public class Play
{
    public Level level = new Level();

    public Play()
    {
        // 14.2 s gets past the spawn, so each Play starts with the player shown and free to move.
        level.Run(14.2f);
    }

    public PlayerController player
    {
        get { return level.player; }
    }

    public static GameObject[] Named(string name)
    {
        return Array.FindAll(Engine.Objects, gameObject => gameObject.name == name);
    }

    public void At(float x, float y)
    {
        player.transform.position = new Vector3(x, y, 0);
        // One frame after the jump lets the trigger areas at the new place fire.
        level.Run(Level.Frame);
    }

    public void SayAll()
    {
        // At most 20 Submits, so a line that never clears can't hang a test.
        for (int i = 0; i < 20 && player.stringToSay.Count > 0; i++)
        {
            level.Press("Submit");
        }
    }

    public void Learn(params string[] fixes)
    {
        foreach (var fix in fixes)
        {
            SayAll();
            At(Named("Fixbook " + fix)[0].transform.position.x, 0);
        }
    }

    // OpenBar beside the bug, the fix selected with up and down, Submit
    public void Fix(Bug bug, int fix)
    {
        SayAll();
        At(bug.transform.position.x - 1.2f, 0);
        level.Press("OpenBar");
        for (int i = 0; i < 5 && level.ui.commandCounter != fix; i++)
        {
            // Vertical -1 raises the counter. Five presses cover every fix index from 0 to 4.
            level.Press("Vertical", level.ui.commandCounter < fix ? -1 : 1);
        }
        level.Press("Submit");
    }

    // Fire1, the power selected with up and down, Submit
    public void UsePower(int power)
    {
        SayAll();
        level.Press("Fire1");
        for (int i = 0; i < 2 && level.ui.powersCounter != power; i++)
        {
            level.Press("Vertical", level.ui.powersCounter < power ? -1 : 1);
        }
        level.Press("Submit");
    }

    // The well, the tree, the tube and the house in play order, each after the fixbook it needs
    public void Mend(int from, int to)
    {
        // The tree has no book because its fix comes from mending the well. Fix i mends bug i.
        var fixbooks = new[] { "Scale", null, "Destroy", "Material" };
        var bugs = new[] { level.well, level.tree, level.tube, level.house };
        for (int i = from; i < to; i++)
        {
            if (fixbooks[i] != null)
            {
                Learn(fixbooks[i]);
            }
            Fix(bugs[i], i);
        }
    }

    // Copies made on the first two pillars, the player on the third
    public void PressPillars(int first, int second, int third)
    {
        foreach (var index in new[] { first, second })
        {
            At(level.pillars[index].transform.position.x, level.pillars[index].transform.position.y);
            UsePower(0);
        }
        At(level.pillars[third].transform.position.x, level.pillars[third].transform.position.y);
    }

    public void Push()
    {
        At(level.wakawaka.transform.position.x - 1, 0);
        UsePower(1);
    }
}

/*
 * Main builds the Level, prints every placed object's position and takes a first snapshot from
 * Screen. For each input line, Play turns the words into a Press, Move or Run on the level. Main
 * then prints each screen entry whose text changed and is not empty, each object the engine newly
 * holds and each one destroyed since. Unreadable lines go to the error stream without an echo and
 * change nothing. Reading stops at end of input or once the game asks to quit, which is then
 * printed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Plays the level from typed commands, one a line, and prints what changed on the screen after each
public static class Program
{
    /// <summary>
    /// Set once at the start of Main; Play and Screen both work on it.
    /// </summary>
    static Level level;

    public static void Main()
    {
        level = new Level();
        Console.WriteLine("Map:");
        foreach (var gameObject in level.map)
        {
            Console.WriteLine("  " + gameObject.name + " " + Position(gameObject.transform.position));
        }
        // The starting screen is only a baseline and is not printed, and the objects already
        // present are marked as shown, so only later changes are reported.
        var screen = Screen();
        var shown = new HashSet<GameObject>(Engine.Objects);
        string line;
        // The quit check comes first, so no line is read once the game has asked to quit.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces are dropped, so "  wait   2 " becomes wait and 2; an empty line gives
            // no words and counts as unreadable.
            if (!Play(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Console.Error.WriteLine("Can't read: " + line);
                continue;
            }
            Console.WriteLine("> " + line);
            var now = Screen();
            foreach (var entry in now)
            {
                // An entry that becomes empty, as death and win do when their panels are closed,
                // is not printed.
                if (entry.Value != screen[entry.Key] && entry.Value != "")
                {
                    Console.WriteLine("  " + entry.Value);
                }
            }
            screen = now;
            foreach (var gameObject in Engine.Objects)
            {
                // HashSet.Add is true only the first time, so each object, clones included, is
                // announced once.
                if (shown.Add(gameObject))
                {
                    Console.WriteLine("  " + gameObject.name + " appears at " + Position(gameObject.transform.position));
                }
            }
            // Iterates a copy, since removing from the set while looping over it would throw.
            foreach (var gameObject in new List<GameObject>(shown))
            {
                // The implicit bool is false once the object is marked destroyed, yet its name can
                // still be read for the message.
                if (!gameObject)
                {
                    Console.WriteLine("  " + gameObject.name + " goes");
                    shown.Remove(gameObject);
                }
            }
        }
        if (Application.quitRequested)
        {
            Console.WriteLine("quit");
        }
    }

    static bool Play(string[] words)
    {
        float x = 0, y = 0, seconds = 0;
        // These four buttons are pressed by name for one frame, then released for one.
        if (words.Length == 1 && (words[0] == "Submit" || words[0] == "Cancel" || words[0] == "OpenBar" || words[0] == "Fire1"))
        {
            level.Press(words[0]);
        }
        else if (words.Length == 1 && (words[0] == "up" || words[0] == "down"))
        {
            // up and down press the Vertical button with the vertical axis at 1 or -1.
            level.Press("Vertical", words[0] == "up" ? 1 : -1);
        }
        else if (words.Length == 4 && words[0] == "move" && Number(words[1], out x) && Number(words[2], out y) && Number(words[3], out seconds))
        {
            level.Move(x, y, seconds);
        }
        else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out seconds))
        {
            level.Run(seconds);
        }
        else
        {
            // A wrong word count, an unknown command or a bad number all land here.
            return false;
        }
        return true;
    }

    static bool Number(string word, out float value)
    {
        // Invariant culture, so 0.5 parses and 0,5 does not, whatever the machine's locale.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // What the screen shows, a line for each thing on it
    static Dictionary<string, string> Screen()
    {
        var ui = level.ui;
        var player = level.player;
        var screen = new Dictionary<string, string>();
        // Hidden when the player object is inactive; otherwise position, playerState, which sprite
        // is active, and flipped when the front sprite's x scale is negative.
        screen["player"] = !player.gameObject.activeSelf ? "player hidden" : "player at " + Position(player.transform.position) + ", " + player.playerState
            + (player.backSprite.activeSelf ? ", back" : ", front") + (player.frontSprite.transform.localScale.x < 0 ? " flipped" : "");
        screen["camera"] = "camera at " + Position(level.cam.transform.position);
        screen["balloon"] = ui.baloon.enabled ? "balloon: " + ui.baloonText.text : "balloon hidden";
        screen["fixes"] = Panel("fixes", ui.interactionsPanel, ui.commands);
        screen["powers"] = Panel("powers", ui.powersPanel, ui.powers);
        screen["health"] = "health " + ui.healthText.text + ", " + Colour(ui.healthBar.color);
        screen["interference"] = "interference " + Number(level.gameManager.interference.material.GetFloat("_intencity"));
        foreach (var bug in level.bugs)
        {
            var renderer = bug.GetComponent<Renderer>();
            // A material is shown only for a MeshRenderer, so only the house has one; hidden needs
            // a disabled renderer, and done comes from the bug's own flag.
            screen[bug.gameObject.name] = bug.gameObject.name + " at " + Position(bug.transform.position) + ", scale " + Position(bug.transform.localScale)
                + ", rotation " + Number(bug.transform.localEulerAngles.z)
                + (renderer is MeshRenderer ? ", material " + (renderer.material ? renderer.material.name : "missing") : "")
                + (renderer == null || renderer.enabled ? "" : ", hidden") + (bug.done ? ", done" : "");
        }
        var lit = new List<string>();
        foreach (var pillar in level.pillars)
        {
            // A pillar counts as lit only when its material is the very object in its open field,
            // not merely one with the same name.
            if (pillar.GetComponent<MeshRenderer>().material == pillar.open)
            {
                lit.Add(pillar.gameObject.name);
            }
        }
        screen["pillars"] = "lit: " + (lit.Count == 0 ? "none" : string.Join(", ", lit));
        // An active gate or wall is closed, an inactive one open.
        screen["gate"] = level.gate.activeSelf ? "gate closed" : "gate open";
        screen["wall"] = level.wall.activeSelf ? "wall closed" : "wall open";
        var animator = level.boss.GetComponent<Animator>();
        // Triggers are listed in the order SetTrigger received them.
        screen["boss"] = "boss animator speed " + Number(animator.speed) + ", triggers: " + string.Join(", ", animator.triggers);
        screen["fade"] = "fade " + Number(level.spawn.panel.color.a);
        // Empty while the death panel is closed, and Main never prints empty entries.
        screen["death"] = ui.deathPanel.activeSelf ? ui.deathText.text : "";
        screen["win"] = ui.winPanel.activeSelf ? "win panel: " + ui.winText.text + (ui.finalBaloon.activeSelf ? ", final balloon" : "") : "";
        return screen;
    }

    // An open panel's entries, the selected one in brackets
    static string Panel(string name, GameObject panel, List<Image> entries)
    {
        if (!panel.activeSelf)
        {
            return name + " closed";
        }
        var shown = new List<string>();
        foreach (var entry in entries)
        {
            if (entry.gameObject.activeSelf)
            {
                // Entries whose object is inactive are left out, so fixes: [Scale], Rotate means
                // only those two are showing and Scale's image is enabled.
                shown.Add(entry.enabled ? "[" + entry.gameObject.name + "]" : entry.gameObject.name);
            }
        }
        return name + ": " + string.Join(", ", shown);
    }

    // The health bar's colours, as SetHealthBar sets them
    static string Colour(Color color)
    {
        // Checks run in order: r 0 is green, as for Color.green (0, 1, 0); then g 1 is yellow, g 0
        // red, and any other g orange, such as (1, 0.5, 0).
        return color.r == 0 ? "green" : color.g == 1 ? "yellow" : color.g == 0 ? "red" : "orange";
    }

    static string Position(Vector3 position)
    {
        return "(" + Number(position.x) + ", " + Number(position.y) + ")";
    }

    static string Number(float value)
    {
        // Two decimals with a point, so 1.236 prints as 1.24 and 2 as 2.
        return Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);
    }
}

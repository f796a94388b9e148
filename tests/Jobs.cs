/*
 * Plays whole jobs of the game through its own scripts and the stubbed engine, then checks what
 * the player, the UI and the bugs show. All tests but the first start from Play, which runs 14.2 s
 * so the player has spawned, and reach their state by walking, pressing buttons and stepping
 * frames. Engine.Step clears pressed buttons at its end, so each press is seen for one frame. The
 * tests share the static Engine scene, which is why Play's assembly attribute turns off parallel
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One short test a job of the game, played through its own scripts
public class Jobs
{
    [Fact]
    public void SpawnFadesInThePlayerWithAParticleAndTheCameraFollowsIt()
    {
        var level = new Level();
        // At 14 s the player is still hidden and the spawn panel fully transparent; 0.2 s more
        // shows the player, matching the 14.2 s that Play runs.
        level.Run(14);
        Assert.False(level.player.gameObject.activeSelf);
        Assert.Equal(0, level.spawn.panel.color.a);
        level.Run(0.2f);
        Assert.True(level.player.gameObject.activeSelf);
        Assert.Equal(level.player.transform.position, Play.Named("Particle(Clone)")[0].transform.position);
        // One unit in 0.1 s is 10 units a second, and the camera then shares the player's x.
        level.Move(1, 0, 0.1f);
        Assert.Equal(1, level.player.transform.position.x, 3);
        Assert.Equal(level.player.transform.position.x, level.cam.transform.position.x);
    }

    [Fact]
    public void WalkingMovesAtMovementSpeedAndTurnsTheSprites()
    {
        var play = new Play();
        // At 10 units a second, 0.5 s up ends at y = 5 with the back sprite shown, and 0.2 s left
        // ends at x = -2 with the front sprite mirrored to a localScale.x of -1.
        play.level.Move(0, 1, 0.5f);
        Assert.Equal(5, play.player.transform.position.y, 3);
        Assert.True(play.player.backSprite.activeSelf);
        Assert.False(play.player.frontSprite.activeSelf);
        play.level.Move(-1, 0, 0.2f);
        Assert.Equal(-2, play.player.transform.position.x, 3);
        Assert.Equal(-1, play.player.frontSprite.transform.localScale.x);
    }

    [Fact]
    public void TextAreaStopsThePlayerAndSaysItsLinesInOrder()
    {
        var play = new Play();
        // Walking right for 0.3 s reaches the text area, which halts the player in Talking, so
        // stoppedAt is where it was stopped.
        play.level.Move(1, 0, 0.3f);
        var stoppedAt = play.player.transform.position.x;
        Assert.Equal(PlayerState.Talking, play.player.playerState);
        Assert.Equal("Where am I? Everything here looks broken...", play.level.ui.baloonText.text);
        // Each Submit shows the next line; after the last one the balloon is off and walking gives
        // 1 unit per 0.1 s again.
        play.level.Press("Submit");
        Assert.Equal("Maybe I can fix it. Let’s look around", play.level.ui.baloonText.text);
        play.level.Press("Submit");
        Assert.False(play.level.ui.baloon.enabled);
        play.level.Move(1, 0, 0.1f);
        Assert.Equal(stoppedAt + 1, play.player.transform.position.x, 3);
    }

    [Fact]
    public void FixbookTeachesTheNextFixAndIsGone()
    {
        var play = new Play();
        // Reaching the Scale fixbook queues its title and text and removes the book; Scale on the
        // well then turns on the first command.
        play.Learn("Scale");
        Assert.Equal(new[] { "SCALE", "''You obtained the knowledge to change the size of objects''" }, play.player.stringToSay);
        Assert.Empty(Play.Named("Fixbook Scale"));
        play.Fix(play.level.well, 0);
        Assert.Equal(play.level.ui.commands[0], play.level.ui.activeCommands[0]);
    }

    [Fact]
    public void OpenBarPressedInAFrameWithNoPhysicsStepStillOpensTheFixes()
    {
        var play = new Play();
        play.At(play.level.well.transform.position.x - 1.2f, 0);
        Input.PressButton("OpenBar");
        // Physics runs in 0.02 s steps, so half a frame may run no FixedUpdate, and the press is
        // cleared at the end of this Step, leaving only this step's Update to see it.
        Engine.Step(Level.Frame / 2);
        play.level.Run(Level.Frame);
        Assert.Equal(PlayerState.Interacting, play.player.playerState);
    }

    [Fact]
    public void EachFixMendsTheBugThatNeedsIt()
    {
        var play = new Play();
        // Scale on the well opens the second command and makes the player say ROTATE; Mend(1, 4)
        // then fixes the tree, tube and house with fixes 1 to 3.
        play.Mend(0, 1);
        Assert.Equal(play.level.ui.commands.GetRange(0, 2), play.level.ui.activeCommands);
        Assert.Contains("ROTATE", play.player.stringToSay);
        play.Mend(1, 4);
        Assert.Equal(new Vector3(1, 1, 1), play.level.well.transform.localScale);
        Assert.Equal(new Vector3(0, 0, 0), play.level.tree.transform.localEulerAngles);
        Assert.False(play.level.tube.GetComponent<SpriteRenderer>().enabled);
        Assert.False(play.level.tube.GetComponent<PolygonCollider2D>().enabled);
        Assert.Equal(play.level.house.rightMaterial, play.level.house.GetComponent<MeshRenderer>().material);
        Assert.All(new[] { play.level.well, play.level.tree, play.level.tube, play.level.house }, bug => Assert.True(bug.done));
        // One particle from the spawn and four more from the four fixes.
        Assert.Equal(5, Play.Named("Particle(Clone)").Length);
    }

    [Fact]
    public void EachWrongFixCostsHealthUntilTheGameCrashes()
    {
        var play = new Play();
        play.Learn("Scale");
        var texts = new[] { "1080p", "420p", "144p" };
        var colors = new[] { Color.yellow, new Color(1, 0.5f, 0), Color.red };
        // Scale is the wrong fix for the tree; with 4 hp the first three drop the text to 1080p,
        // 420p and 144p, turn the bar yellow, orange and red and add 0.01 to _intencity each time,
        // and the fourth kills.
        for (int i = 0; i < 3; i++)
        {
            play.Fix(play.level.tree, 0);
            Assert.Equal(texts[i], play.level.ui.healthText.text);
            Assert.Equal(colors[i], play.level.ui.healthBar.color);
            Assert.Equal((i + 1) / 100f, play.level.gameManager.interference.material.GetFloat("_intencity"));
        }
        play.Fix(play.level.tree, 0);
        Assert.Equal(PlayerState.Dead, play.player.playerState);
        Assert.Equal("Game over, you lost. The game will crash in 6...", play.level.ui.deathText.text);
        // The countdown starts at 6 and reads 1 after 5.9 s; the quit request comes at 6 s.
        play.level.Run(5.9f);
        Assert.Equal("Game over, you lost. The game will crash in 1...", play.level.ui.deathText.text);
        Assert.False(Application.quitRequested);
        play.level.Run(0.1f);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void TheSecondAndFourthBugTypesGivePowers()
    {
        var play = new Play();
        // Two fixed bugs give INSTANTIATE, the first power; all four add ADD FORCE.
        play.Mend(0, 2);
        Assert.Equal(play.level.ui.powers.GetRange(0, 1), play.level.ui.activePowers);
        Assert.Contains("INSTANTIATE", play.player.stringToSay);
        play.Mend(2, 4);
        Assert.Equal(play.level.ui.powers, play.level.ui.activePowers);
        Assert.Contains("ADD FORCE", play.player.stringToSay);
    }

    [Fact]
    public void PlayerCopyIsMadeAtThePlayerAndGoesAfterTenSeconds()
    {
        var play = new Play();
        play.Mend(0, 2);
        // Power 0 copies the player where it stands, and the copy lasts 10 s.
        play.UsePower(0);
        Assert.Equal(play.player.transform.position, Play.Named("PlayerCopy(Clone)")[0].transform.position);
        play.level.Run(9.9f);
        Assert.Single(Play.Named("PlayerCopy(Clone)"));
        play.level.Run(0.1f);
        Assert.Empty(Play.Named("PlayerCopy(Clone)"));
    }

    [Fact]
    public void AddForcePushesTheWakawakaOntoItsPillarAndOpensTheWall()
    {
        var play = new Play();
        play.Mend(0, 4);
        // Each Push stands one unit left of the wakawaka and uses power 1, moving it one unit
        // right: from 35 to 36, then onto its pillar, which marks it done and hides the wall.
        play.Push();
        Assert.Equal(new Vector3(36, 0, 0), play.level.wakawaka.transform.position);
        Assert.False(play.level.wakawaka.done);
        play.Push();
        Assert.True(play.level.wakawaka.done);
        Assert.False(play.level.wall.activeSelf);
    }

    [Fact]
    public void ThreePressedPillarsOpenTheGateUntilFiveSecondsAfterOneIsLeft()
    {
        var play = new Play();
        play.Mend(0, 2);
        // Copies hold pillars 1 and 2 and the player holds pillar 0; once the player walks off to
        // x 40 the gate stays open 4.9 s and closes at 5 s.
        play.PressPillars(1, 2, 0);
        Assert.False(play.level.gate.activeSelf);
        play.At(40, 0);
        play.level.Run(4.9f);
        Assert.False(play.level.gate.activeSelf);
        play.level.Run(0.1f);
        Assert.True(play.level.gate.activeSelf);
    }

    [Fact]
    public void BossWokenWithEveryBugDoneGivesTheGoodEnding()
    {
        var play = new Play();
        // With every bug done, the pushed wakawaka included, fix 4 on the boss triggers only
        // Alive; after 3 s and the speech the win panel shows, and the quit request follows 7 s
        // later.
        play.Mend(0, 4);
        play.Push();
        play.Push();
        play.Learn("Change State");
        play.Fix(play.level.boss, 4);
        Assert.Equal(new[] { "Alive" }, play.level.boss.GetComponent<Animator>().triggers);
        play.level.Run(3);
        play.SayAll();
        Assert.True(play.level.ui.winPanel.activeSelf);
        play.level.Run(6.9f);
        Assert.False(Application.quitRequested);
        play.level.Run(0.1f);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BossWokenWithABugLeftAttacksAndThePlayerDies()
    {
        var play = new Play();
        // Without the pushes the wakawaka is left, so the boss also gets Attack, the player's
        // third line screams and the speech ends in death and then a quit.
        play.Mend(0, 4);
        play.Learn("Change State");
        play.Fix(play.level.boss, 4);
        play.level.Run(3);
        Assert.Equal(new[] { "Alive", "Attack" }, play.level.boss.GetComponent<Animator>().triggers);
        Assert.Equal("no no no NO NO AAAAAAH!!!", play.player.stringToSay[2]);
        play.SayAll();
        Assert.Equal(PlayerState.Dead, play.player.playerState);
        play.level.Run(7);
        Assert.True(Application.quitRequested);
    }
}

/*
 * Checks the single rules the jobs build on: the push direction and what blocks it, selecting with
 * nothing learned, the bounds of the fix selection, powers per bug type, the last text area, the
 * second set of pillars and the Cavia script.
 */
using UnityEngine;
using Xunit;

// The rules the jobs rest on
public class Rules
{
    [Theory]
    [InlineData(-1, 0)]
    [InlineData(1, 0)]
    [InlineData(0, -1)]
    [InlineData(0, 1)]
    public void PushMovesTheWakawakaAwayFromThePlayerOnEachSide(float sideX, float sideY)
    {
        var play = new Play();
        play.Mend(0, 4);
        // The player stands one unit to a side of the wakawaka at 35 and the push moves it one
        // unit the other way: for sideX = 1 the player is at 36 and the wakawaka ends at 34.
        play.At(35 + sideX, sideY);
        play.UsePower(1);
        Assert.Equal(new Vector3(35 - sideX, -sideY, 0), play.level.wakawaka.transform.position);
    }

    [Fact]
    public void PushIsBlockedByAColliderWithinOneAndAHalfUnits()
    {
        var play = new Play();
        play.Mend(0, 4);
        var rock = new GameObject("Rock");
        // The rock's unit box spans x 36.5 to 37.5, so its near edge is 1.5 units beyond the
        // wakawaka at 35, and the push leaves the wakawaka where it was.
        rock.transform.position = new Vector3(37, 0, 0);
        rock.AddComponent<BoxCollider2D>();
        play.Push();
        Assert.Equal(new Vector3(35, 0, 0), play.level.wakawaka.transform.position);
    }

    [Fact]
    public void SelectingWithNothingLearnedOnlyReturnsToIdle()
    {
        var play = new Play();
        // Nothing is learned yet, so Submit only returns to Idle: the well keeps its problem, hp
        // stays at 4 and power 0 makes no copy.
        play.Fix(play.level.well, 0);
        Assert.Equal(PlayerState.Idle, play.player.playerState);
        Assert.True(play.level.well.scaleProblem);
        Assert.Equal(4, play.player.hp);
        play.UsePower(0);
        Assert.Equal(PlayerState.Idle, play.player.playerState);
        Assert.Empty(Play.Named("PlayerCopy(Clone)"));
    }

    [Fact]
    public void SelectionStaysWithinTheLearnedFixes()
    {
        var play = new Play();
        play.Mend(0, 1);
        play.SayAll();
        play.At(14, 0);
        play.level.Press("OpenBar");
        // With two fixes learned, two presses of -1 stop at index 1 and two of +1 stop at index 0.
        play.level.Press("Vertical", -1);
        play.level.Press("Vertical", -1);
        Assert.Equal(1, play.level.ui.commandCounter);
        play.level.Press("Vertical", 1);
        play.level.Press("Vertical", 1);
        Assert.Equal(0, play.level.ui.commandCounter);
    }

    [Fact]
    public void ASecondBugOfACountedTypeGivesNoPower()
    {
        var play = new Play();
        play.Mend(0, 1);
        // A second scale bug is mended but leaves bugForPowers at 3 and turns on no power.
        play.level.tree.scaleProblem = true;
        play.Fix(play.level.tree, 0);
        Assert.False(play.level.tree.scaleProblem);
        Assert.Equal(3, play.level.gameManager.bugForPowers);
        Assert.Empty(play.level.ui.activePowers);
    }

    [Fact]
    public void FinalTextAreaWithFewerThanFiveFixesSaysThePlayerCannotFixTheBoss()
    {
        var play = new Play();
        // Reaching x 55 with no fixes learned.
        play.At(55, 0);
        Assert.StartsWith("A dead boss? I don’t have the knowledge to fix this", play.player.stringToSay[0]);
    }

    [Fact]
    public void PillarsFourFiveAndSixOpenTheGateToo()
    {
        var play = new Play();
        play.Mend(0, 2);
        // Copies on pillars 4 and 5 and the player on pillar 3 open the gate as well.
        play.PressPillars(4, 5, 3);
        Assert.False(play.level.gate.activeSelf);
    }

    [Fact]
    public void CaviaKeepsItsScaleAndMakesOneCopy()
    {
        var play = new Play();
        var cavia = new GameObject("Cavia");
        cavia.transform.localScale = new Vector3(2, 2, 1);
        // The stub Rigidbody ignores AddForce, so only the scale and the copy count are checked.
        cavia.AddComponent<Rigidbody>();
        cavia.AddComponent<Cavia>();
        play.level.Run(0.1f);
        Assert.Equal(new Vector3(2, 2, 1), cavia.transform.localScale);
        Assert.Single(Play.Named("PlayerCopy(Clone)"));
    }
}

/*
 * Tests the Extra scene: the minigame car crossing its finish line and vanishing after its crash,
 * the stair dummy's score from hard hits, and ragdoll parts scoring nothing against each other.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// In "Extra": jobs 23 (finish line, crashed car removed), 24 (stair dismount score) and
// RagdollPartScript's rule.
public class ExtraTests : GameTest
{
    /// <summary>Extras from the town's menu; back once "Extra" is loaded, before its first frame.</summary>
    static void ToExtra()
    {
        ToTown();
        Do("click MenuGame/Main/Extras");
        while (Host.ActiveScene != "Extra") Host.Frame();
    }

    [Fact]
    public void TheMinigameCarIsDrivenOverTheFinishLineAndIsRemovedWhenItCrashes()
    {
        ToExtra();
        Do("click MenuExtras/Menu/MiniGame", "click MenuExtras/MiniGame/Start", "wait 1");
        Assert.False(Find<FinishLine>("MiniGameCar/FinishLine").isFinish);
        Do("axis Vertical 1", "wait 2");
        Assert.True(Find<FinishLine>("MiniGameCar/FinishLine").isFinish);
        Assert.Contains("Finish", Host.Log);
        Assert.NotNull(Find("MiniGameCar/Auto"));
        Do("wait 1.5");
        // 1.5 s later the Auto object is gone, so Find gives null.
        Assert.Null(Find("MiniGameCar/Auto"));
    }

    [Fact]
    public void TheDummyFallingDownTheStairsScoresItsHardHits()
    {
        ToExtra();
        Do("wait 1.5");
        // 4 * 3 * 600 is 7200; the log names each scoring hit's part, step and score.
        Assert.Equal(4 * 3 * 600, Find<StairDismount>("StairDismount").score);
        Assert.Contains("Head collided with Step1, giving score 600", Host.Log);
    }

    [Fact]
    public void PartsOfOneRagdollScoreNothingAgainstEachOtherNorAtFourOrBelow()
    {
        ToExtra();
        foreach (var part in Find("Dummy").GetComponentsInChildren<Rigidbody>())
            part.velocity = new Vector3(0, part.name == "Head" ? -12 : -4, 0);
        Do("wait 1.5");
        Assert.Equal(3 * 1200, Find<StairDismount>("StairDismount").score);
        // No logged collision names anything but a step, so parts hitting each other log nothing.
        Assert.DoesNotContain(Host.Log, l => l.Contains("collided with") && !l.Contains("with Step"));
    }
}

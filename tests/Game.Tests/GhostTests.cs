/*
 * Drives the ghost chapter through its trigger zones and checks the night light, the cutscene, the
 * order of the ghost animator's triggers, the notes and items, and what PlayerPrefs keeps across a
 * restart. Each test starts play, moves the player with Teleport and advances time with wait
 * commands, so the waits are timed against the cutscene. Begin and ReadAndTake bundle the steps
 * that several tests repeat.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 17: the ghost chapter (EventGhost, EventCollider); its triggers in order and its progress
// resumed after a restart, the chapter saved after the third item (issue 5).
public class GhostTests : GameTest
{
    /// <summary>
    /// The lookup runs again on each read, so after a restart it returns the object from the
    /// reloaded scene rather than one held from before.
    /// </summary>
    static EventGhost Ghost { get { return Find<EventGhost>("GhostEvent"); } }
    /// <summary>
    /// Copies the ghost animator's trigger names into an array so they can be compared with an
    /// expected array in order.
    /// </summary>
    static string[] GhostTriggers { get { return Find<Animator>("GhostEvent/Ghost").Triggers.ToArray(); } }
    /// <summary>
    /// Compared exactly against 0.03 once the first trigger has run and against 1 before it.
    /// </summary>
    static float Sun { get { return Find<Light>("Directional Light").intensity; } }
    /// <summary>Into the first trigger and through the cutscene.</summary>
    static void Begin() { Teleport("Ghost"); Do("wait 16.1"); }

    /// <summary>Reads note n where it lies, closes it and takes the item it tells of.</summary>
    static void ReadAndTake(int n)
    {
        // Note n and Item n are separate teleport targets, so the note is read before the item is
        // taken.
        Teleport("Note " + n);
        Do("key F");
        // The note must show the localized text under ghost_event plus n, for example ghost_event2
        // for the second note.
        Assert.Equal(LanguageManager.GetText("ghost_event" + n), Find<Text>("GhostCanvas/PanelNotaS/Note").text);
        Do("click GhostCanvas/PanelNotaS/Close");
        Teleport("Item " + n);
        Do("key F");
        // Taking an item places it: the item must end up exactly at its matching ItemPosition.
        Assert.Equal(Find("GhostEvent/ItemPosition" + n).transform.position, Find("GhostEvent/Item" + n).transform.position);
    }

    [Fact]
    public void TheChapterPlaysNightCutsceneGhostNotesAndItemsAndIsKeptAcrossARestart()
    {
        Play();
        Teleport("Ghost");
        // The first trigger darkens the scene at once, with no wait needed.
        Assert.Equal(0.03f, Sun);
        Assert.True(Find("GhostEvent/CutSceneCamera").activeSelf);
        Assert.False(Player.activeSelf);
        Assert.Contains("Close", Find<Animator>("Door").Triggers);
        // The waits add up: 5.1 until the ghost appears, 6 more until the title shows and 5 more
        // until control returns, 16.1 in all, which is the wait Begin uses.
        Do("wait 5.1");
        Assert.True(Find("GhostEvent/Ghost").activeSelf);
        Do("wait 6");
        Assert.Equal("Chapter 1", Find<Text>("GhostTitle/Chapter").text);
        Assert.Equal("The house at night", Find<Text>("GhostTitle/Name").text);
        Do("wait 5");
        Assert.True(Player.activeSelf);
        Assert.False(Find("GhostEvent/CutSceneCamera").activeSelf);
        Teleport("Ghost 2");
        Do("wait 5.1");
        // The second and third triggers show the ghost only briefly, and it is hidden again 5.1
        // seconds later.
        Assert.False(Find("GhostEvent/Ghost").activeSelf);
        Teleport("Ghost 3");
        Assert.Equal(new[] { "Next", "Next1", "Next2" }, GhostTriggers);
        Do("wait 5.1");
        Assert.False(Find("GhostEvent/Ghost").activeSelf);
        for (int n = 1; n <= 3; n++) ReadAndTake(n);
        // After the third item the canvas closes and chapter 1 is stored under GhostChapter.
        Assert.False(Find("GhostCanvas").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("GhostChapter"));
        // After the restart the stored chapter brings back the night light and the third item's
        // place without replaying the chapter, and the first trigger then plays no cutscene.
        Restart();
        ToTown();
        Assert.Equal(1, Ghost.currentChapter);
        Assert.Equal(0.03f, Sun);
        Assert.Equal(Find("GhostEvent/ItemPosition3").transform.position, Find("GhostEvent/Item3").transform.position);
        Do("click MenuGame/Main/Play", "click MenuGame/Selection/Start");
        Teleport("Ghost");
        Assert.True(Player.activeSelf);
        Assert.False(Find("GhostEvent/CutSceneCamera").activeSelf);
    }

    [Fact]
    public void TheTriggersFireOnlyInOrderAndNotesAndItemsResumeAfterARestart()
    {
        Play();
        Teleport("Ghost 2");
        Teleport("Ghost 3");
        // Before the first trigger the later two do nothing, and the light stays at full
        // intensity.
        Assert.Equal(1f, Sun);
        Begin();
        Teleport("Ghost 3");
        // Skipping the second trigger keeps the third from firing Next2.
        Assert.Equal(new[] { "Next" }, GhostTriggers);
        Teleport("Ghost 2");
        Teleport("Ghost 3");
        Assert.Equal(new[] { "Next", "Next1", "Next2" }, GhostTriggers);
        ReadAndTake(1);
        Do("click GhostCanvas/SideNotes/Note1", "click GhostCanvas/PanelNotaS/Close");
        Assert.True(Find("GhostEvent/Note2").activeSelf);
        // Progress after one item survives a restart: item 1 stays placed, note 1 is hidden and
        // note 2 is listed in the side notes.
        Restart();
        Play();
        Assert.Equal(Find("GhostEvent/ItemPosition1").transform.position, Find("GhostEvent/Item1").transform.position);
        Begin();
        Assert.False(Find("GhostEvent/Note1").activeSelf);
        Assert.True(Find("GhostCanvas/SideNotes/Note2").activeSelf);
        ReadAndTake(2);
        // Taking the second item stores 2 under GhostEvent1.
        Assert.Equal(2, PlayerPrefs.GetInt("GhostEvent1"));
    }

    [Fact]
    public void ARestartAtTheFirstOrSecondStepGoesOnFromThatStep()
    {
        Play();
        Begin();
        Restart();
        Play();
        Begin();
        Teleport("Ghost 2");
        // After a restart at the first step, the second trigger fires Next1 right after Next.
        Assert.Equal(new[] { "Next", "Next1" }, GhostTriggers);
        Restart();
        Play();
        Begin();
        Teleport("Ghost 3");
        // After a restart at the second step, the third trigger fires Next2 right after Next, and
        // note 1 is shown.
        Assert.Equal(new[] { "Next", "Next2" }, GhostTriggers);
        Assert.True(Find("GhostEvent/Note1").activeSelf);
    }
}

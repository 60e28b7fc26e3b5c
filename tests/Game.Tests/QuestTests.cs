/*
 * Drives Marta's timed collection quest through the player's own inputs and checks its counter,
 * timer text, music and reward dialogue. Accept opens the talk and then presses the event and yes
 * buttons in that order. Take stands the player on a gem's spot, so gem n sits at z = 1 + 3n; for
 * example, gem 3 is at z = 10. The three facts cover a plain win, a win on the last frame and a
 * timeout with gems still missing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Job 16: the timed collection quest (GameEvent, ObjectTaker) and its rules.
public class QuestTests : TalkTest
{
    static GameEvent Quest { get { return Find<GameEvent>("GameEvent"); } }
    static void Accept() { Teleport("Marta"); Do("key F"); Press("Panel_Buttons/Button Event"); Press("Panel_ButtonsEvent/Button Yes"); }
    static void Take(int gem) { Stand(new Vector3(40, 0, 1 + 3 * gem)); }
    static void AskMarta() { Teleport("Marta"); Do("key F"); Press("Panel_Buttons/Button Event"); }

    [Fact]
    public void MartasQuestCountsTheItemsTakenAndEndsWonWithTheMusicBack()
    {
        Play();
        Accept();
        Assert.False(Open);
        Assert.True(Find("GameEvent").activeSelf);
        Assert.Equal("0/3", Find<Text>("GameEvent/EventUI/Count").text);
        Assert.Equal("75", Find<Text>("GameEvent/EventUI/Time").text);
        Assert.False(Find<AudioSource>("Music").enabled);
        Take(1);
        Take(2);
        Assert.Equal("2/3", Find<Text>("GameEvent/EventUI/Count").text);
        Assert.False(Find("GameEvent/Objects/Gem2").activeSelf);
        Take(3);
        Assert.Equal(3, Count("sound: taker"));
        Assert.False(Find("GameEvent").activeSelf);
        Assert.True(Find<AudioSource>("Music").enabled);
        AskMarta();
        Assert.Equal("You found everything! Thank you so much!", Said);
    }

    [Fact]
    public void TheLastItemTakenOnTheFinalFrameStillWins()
    {
        Play();
        Accept();
        Take(1);
        Take(2);
        while (Quest.timeLeft - Time.deltaTime >= 0) Host.Frame();
        Player.transform.position = new Vector3(40, 0, 10);
        Host.Frame();
        Assert.Equal("0", Find<Text>("GameEvent/EventUI/Time").text);
        Assert.True(Quest.isComplete);
        Assert.False(Find("GameEvent").activeSelf);
    }

    [Fact]
    public void ATimeoutWithItemsMissingPutsThemBackAndOffersTheQuestAgain()
    {
        Play();
        Accept();
        Take(1);
        // Waiting 76 seconds passes the 75-second limit shown at the start, with one gem taken and
        // two still missing.
        Do("wait 76");
        Assert.False(Find("GameEvent").activeSelf);
        Assert.False(Quest.isComplete);
        Assert.True(Find("GameEvent/Objects/Gem1").activeSelf);
        Assert.Equal(0, Quest.currentObject);
        Assert.Equal(75, Quest.timeLeft);
        Assert.True(Find<AudioSource>("Music").enabled);
        AskMarta();
        Assert.StartsWith("Oh no!", Said);
        Assert.True(Find(Conv + "/Panel_ButtonsEvent").activeSelf);
    }
}

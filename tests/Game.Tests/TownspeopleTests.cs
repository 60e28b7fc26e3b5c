/*
 * Plays the town's talk canvas, townsperson movement, looks, knock-outs and follow limits through
 * key presses, clicks and placement. Results are read from UI text, animator triggers, the host
 * log and the game state. TalkTest gives every talk test the canvas path, a click helper and
 * readers for the spoken text, the panel state and log counts. Stand moves the player and then
 * waits a tenth of a second, so later checks see the game's reaction to the new spot.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shared conversation canvas, as a player clicks and reads it; the player put at a spot.
public abstract class TalkTest : GameTest
{
    protected const string Conv = "GameState/PanelConversation";
    /// <summary>
    /// Button paths are relative to the conversation canvas, so "Panel_Buttons/Button Talk" clicks
    /// GameState/PanelConversation/Panel_Buttons/Button Talk.
    /// </summary>
    protected static void Press(string button) { Do("click " + Conv + "/" + button); }
    protected static string Said { get { return Find<Text>(Conv + "/P_Conversation/Conversation").text; } }
    protected static bool Open { get { return Find(Conv).activeSelf; } }
    /// <summary>
    /// Counts exact matches only, so a log line with any extra text around it is not counted.
    /// </summary>
    protected static int Count(string line) { return Host.Log.Count(l => l == line); }
    protected static void Stand(Vector3 at) { Player.transform.position = at; Do("wait 0.1"); }
}

// Jobs 11 (talk), 12 (walk and follow), 13 (hair and hats), 14 (knock out, revive), 15 (the older
// townsperson); NPCcontroller's rules and its listeners cleaned after a talk (issue 5).
public class TownspeopleTests : TalkTest
{
    static Animator Anim(string path) { return Find<Animator>(path); }

    [Fact]
    public void TalkGreetsTalksDancesOffersTheQuestFollowsAndSaysBye()
    {
        Play();
        Teleport("Marta");
        Do("key F");
        Assert.True(Open);
        Assert.Equal("Marta", Find<Text>(Conv + "/P_name/Name").text);
        Assert.StartsWith("H", Said);
        // Opening the talk must fire exactly one trigger on Marta's animator, Hi, with nothing
        // before it.
        Assert.Equal(new[] { "Hi" }, Anim("NPC/Marta").Triggers);
        Assert.False(Player.GetComponent<CharacterControllerUser>().enabled);
        Press("Panel_Buttons/Button Talk");
        // The talk line is picked from two candidates, so either one passes.
        Assert.Contains(Said, new[] { "They say the old house is haunted at night...", "I baked bread today. The whole street smells great!" });
        Assert.True(Find(Conv + "/P_Conversation/Button OK").activeSelf);
        Press("P_Conversation/Button OK");
        Press("Panel_Buttons/Button Dances");
        Assert.Contains("Dances", Anim("NPC/Marta").Triggers);
        Press("Panel_Buttons/Button Event");
        Assert.StartsWith("Oh no! My things are scattered", Said);
        Assert.True(Find(Conv + "/Panel_ButtonsEvent").activeSelf);
        Press("Panel_ButtonsEvent/Button No");
        Press("Panel_Buttons/Button Follow");
        Assert.False(Open);
        Assert.Equal(1, GameState.Instance.NPCFollowing);
        // Reopening the talk checks that the follow button's label matches the following state,
        // and that it flips back after the second click.
        Do("key F");
        Assert.Equal("Stop following me", Find<Text>(Conv + "/Panel_Buttons/Button Follow/Text").text);
        Press("Panel_Buttons/Button Follow");
        Assert.Equal(0, GameState.Instance.NPCFollowing);
        Do("key F");
        Assert.Equal("Follow me", Find<Text>(Conv + "/Panel_Buttons/Button Follow/Text").text);
        Press("Panel_Buttons/Button Bye");
        Assert.False(Open);
        Assert.True(Player.GetComponent<CharacterControllerUser>().enabled);
    }

    [Fact]
    public void AnaWalksToHerTargetAndAFollowerWalksAfterThePlayer()
    {
        Play();
        Do("wait 10");
        Assert.InRange(Find("NPC/Ana").transform.position.x, 29, 30);
        Teleport("Luis");
        Do("key F");
        Press("Panel_Buttons/Button Follow");
        Stand(new Vector3(50, 0, -10));
        Do("wait 5");
        // The follower must stop between 0.4 and 2 units from the player rather than on top of
        // them.
        Assert.InRange(Vector3.Distance(Find("NPC/Luis").transform.position, Player.transform.position), 0.4f, 2);
    }

    [Fact]
    public void TownspeopleWearHairAndHatsFromTheSharedCollections()
    {
        Play();
        var hair = Find("NPC/Marta/HeadBase/Hair2(Clone)");
        Assert.True(hair.activeInHierarchy);
        // The cloned hair carries no DynamicBone component, and the head's primary hair is hidden
        // while the clone is shown.
        Assert.Null(hair.GetComponent<DynamicBone>());
        Assert.False(Find("NPC/Marta/HeadBase/PrimaryHair").activeSelf);
        Assert.True(Shown("NPC/Marta/HatBase/Hat2(Clone)"));
        Assert.True(Shown("NPC/Luis/HeadBase/HairBoy1(Clone)"));
        Assert.True(Find("NPC/Ana/HeadBase/PrimaryHair").activeSelf);
        Assert.Equal(0, Find("NPC/Ana/HatBase").transform.childCount);
    }

    /// <summary>Picks up the stick, swings it and steps where it meets the townsperson's chest.</summary>
    static void SwingAt(string npc)
    {
        Teleport("Stick");
        Do("key F", "key E");
        // The stick's offset from the player is taken after the swing and applied in reverse on x
        // and z around the townsperson's position, so the stick lands where the townsperson
        // stands.
        var reach = Player.transform.Find("Hand/Stick").position - Player.transform.position;
        Stand(Find(npc).transform.position + new Vector3(-reach.x, 0, -reach.z));
    }

    [Fact]
    public void ASwungStickKnocksATownspersonOutAndReviveBringsThemBack()
    {
        Play();
        SwingAt("NPC/Luis");
        var luis = Find<NPCcontroller>("NPC/Luis");
        Assert.False(luis.isLive);
        Assert.True(luis.GetComponent<RagdollHelper>().ragdolled);
        Assert.False(luis.GetComponent<Animator>().enabled);
        Assert.Equal(1, GameState.Instance.Kills);
        Assert.Equal(1, Count("vibrate"));
        Assert.Contains("sound: hit", Host.Log);
        Do("wait 1", "click MenuGame/HUD/Revive");
        Assert.True(luis.isLive);
        Assert.False(luis.GetComponent<RagdollHelper>().ragdolled);
    }

    [Fact]
    public void TheOlderTownspersonTalksThroughTheCameraAndIsKnockedOutByAHit()
    {
        Play();
        Teleport("Old");
        var camera = Find("GameState/MainCameraGame/Pivot/MainCamera").transform;
        var before = camera.position;
        Do("key F");
        Assert.True(Open);
        Assert.Equal("Grandpa", Find<Text>(Conv + "/P_name/Name").text);
        Assert.Contains("Hi", Anim("NPC/Old").Triggers);
        // While the older townsperson talks, the main camera sits exactly on his CamaraPosition
        // child; after Bye it must return to where it was before.
        Assert.Equal(Find("NPC/Old/CamaraPosition").transform.position, camera.position);
        Press("Panel_Buttons/Button Talk");
        Assert.Contains(Said, new[] { "I'm training for the town race. Wish me luck!", "Nice day for football, don't you think?" });
        Press("P_Conversation/Button OK");
        Press("Panel_Buttons/Button Bye");
        Assert.False(Open);
        Assert.Equal(before, camera.position);
        Do("key F");
        Press("Panel_Buttons/Button Dances");
        Assert.Equal(1, Anim("NPC/Old").Triggers.Count(t => t == "Dances"));
        Press("Panel_Buttons/Button Follow");
        Press("Panel_Buttons/Button Bye");
        Stand(Player.transform.position + new Vector3(5, 0, 0));
        var from = Find("NPC/Old").transform.position;
        Do("wait 1");
        Assert.Empty(Host.Errors);
        // He must close more than 0.1 units of distance to the player within one second, which
        // shows he is following.
        Assert.True(Vector3.Distance(from, Player.transform.position) - Vector3.Distance(Find("NPC/Old").transform.position, Player.transform.position) > 0.1f);
        SwingAt("NPC/Old");
        Assert.True(Find<RagdollHelper>("NPC/Old").ragdolled);
        // For him, the live flag is read from the NPCInteraction on his TalkZone child.
        Assert.False(Find<NPCInteraction>("NPC/Old/TalkZone").isLive);
        Assert.Equal(1, GameState.Instance.Kills);
        Assert.Contains("vibrate", Host.Log);
    }

    [Fact]
    public void AGrandpaWhoCameDuringAnotherTalkTalksOnceItEnds()
    {
        Play();
        // A copy of Grandpa waits far off at x = 400 and is moved onto the player only while the
        // first talk is open.
        var other = Object.Instantiate(Find("NPC/Old"));
        other.transform.position = new Vector3(400, 0, 0);
        Teleport("Old");
        Do("key F");
        other.transform.position = Player.transform.position;
        Do("wait 0.1");
        // Moving the original 20 units away ends his talk, and the copy, still beside the player,
        // must then open a fresh talk on F.
        Find("NPC/Old").transform.position += new Vector3(20, 0, 0);
        Do("wait 0.1");
        Assert.False(Open);
        Do("key F");
        Assert.True(Open);
        Assert.Equal("Grandpa", Find<Text>(Conv + "/P_name/Name").text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void FOpensATalkOnlyWithinTwoMetresAndNoMoreThanFiveFollow()
    {
        Play();
        var luis = Find("NPC/Luis");
        Stand(luis.transform.position + new Vector3(1.7f, 0, 1.7f));
        Do("key F");
        // At 1.7 on both x and z the distance is about 2.4, beyond two metres, so F only logs the
        // detection line with that distance and opens nothing.
        Assert.Contains("Detecta teclado  2.4", Host.Log.Last());
        Assert.False(Open);
        // Five more townspeople like him, in a row far apart.
        var npcs = new[] { luis }.Concat(Enumerable.Range(0, 5).Select(_ => Object.Instantiate(luis))).ToList();
        // The six townspeople stand 20 units apart and are each approached from 1.5 units, within
        // talk range. The first five get the player as their navigation target; the sixth gets
        // null because the limit of five has been reached.
        for (int i = 0; i < 6; i++)
        {
            var npc = npcs[i];
            var at = new Vector3(300 + 20 * i, 0, 0);
            npc.transform.position = at;
            Stand(at + new Vector3(0, 0, -1.5f));
            Do("key F");
            Assert.True(Open);
            Press("Panel_Buttons/Button Follow");
            Assert.Equal(i < 5 ? Player.transform : null, npc.GetComponent<NPCnav>().target);
        }
        Assert.Equal(5, GameState.Instance.NPCFollowing);
    }

    [Fact]
    public void ADeclinedQuestPlaysAngryOnceAndEachClickSoundsOnceAfterEarlierTalks()
    {
        Play();
        Teleport("Luis");
        Do("key F");
        Press("Panel_Buttons/Button Bye");
        Do("key F");
        Press("Panel_Buttons/Button Follow");
        // A talk left mid-way, through the places list.
        Do("key F");
        // Teleporting to Marta right after F must close Luis's open talk, and F then opens
        // Marta's.
        Teleport("Marta");
        Assert.False(Open);
        Do("key F");
        Assert.Equal("Marta", Find<Text>(Conv + "/P_name/Name").text);
        Press("Panel_Buttons/Button Bye");
        Do("key F");
        // From here the four presses must add exactly three click sounds. Marta must get one
        // Dances and one Angry trigger, while Luis, talked to earlier, gets no Angry.
        int clicks = Count("sound: click");
        Press("Panel_Buttons/Button Dances");
        Press("Panel_Buttons/Button Event");
        Press("Panel_ButtonsEvent/Button No");
        Press("Panel_Buttons/Button Talk");
        Assert.Equal(3, Count("sound: click") - clicks);
        Assert.Equal(1, Anim("NPC/Marta").Triggers.Count(t => t == "Dances"));
        Assert.Equal(1, Anim("NPC/Marta").Triggers.Count(t => t == "Angry"));
        Assert.DoesNotContain("Angry", Anim("NPC/Luis").Triggers);
        // After No and then Talk, the quest's Yes/No panel must be hidden again.
        Assert.False(Find(Conv + "/Panel_ButtonsEvent").activeSelf);
    }
}

/*
 * Checks walking and looking with the virtual axes, and checks the selection screen's girls, hair,
 * wings and hats with and without the ad reward. Axis values are set with axis commands and read
 * back from the Character's ControlRotation, the player's transform and the animator. The chosen
 * looks are read as active children under the head bone path.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 1 (walk and look) and 2 (choose and dress a character, the ad reward).
public class PlayerTests : GameTest
{
    /// <summary>
    /// The bone path from the armature down to the head ends in a slash, so hair and hat collection
    /// names can be appended to it.
    /// </summary>
    const string Head = "Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3/Neck/Head/";

    [Fact]
    public void AxesWalkAlongTheCameraAndMouseAxesLookWithTheTiltClamped()
    {
        ToTown();
        // A drag left on the selection screen is dropped with the virtual axes when play starts.
        Do("click MenuGame/Main/Play", "axis Mouse X 5", "click MenuGame/Selection/Start", "wait 0.2");
        var c = Player.GetComponent<Character>();
        // The yaw is still 0 after play starts, so the earlier drag had no effect.
        Assert.Equal(0, c.ControlRotation.eulerAngles.y, 2);
        // At the default sensitivity of 6, one frame of Mouse X 15 turns the camera a quarter turn.
        Do("axis Mouse X 15", "axis Mouse X 0", "axis Vertical 1", "wait 1");
        // Walking forward for a second gives an animator HorizontalSpeed of 6.
        Assert.Equal(6, Player.GetComponent<Animator>().GetFloat("HorizontalSpeed"));
        Do("axis Vertical 0", "axis Mouse X 1", "axis Mouse Y 100", "wait 0.5");
        // After the quarter turn, the forward walk moved the player between 3 and 6 units along x,
        // with z held at 0 and her facing at 90 degrees.
        Assert.InRange(Player.transform.position.x, 3, 6);
        Assert.Equal(0, Player.transform.position.z, 2);
        Assert.Equal(90, Player.transform.eulerAngles.y, 0);
        // The small Mouse X input over half a second leaves the yaw between 40 and 55.
        Assert.InRange(c.ControlRotation.eulerAngles.y, 40, 55);
        // Mouse Y 100 would tilt far past the limit, so the pitch is clamped at 315 degrees, which
        // is -45 in signed terms.
        Assert.Equal(315, c.ControlRotation.eulerAngles.x, 1);
    }

    [Fact]
    public void TheAdRewardUnlocksTheLastGirlAndHairAndTheChosenOneIsPlayed()
    {
        ToTown();
        Do("wait 1.1");
        // A little over a second after the menu opens, the ad button shows its text.
        Assert.Equal("More characters!", Find<Text>("MenuGame/Main/Ad/Text").text);
        // The ad comes from the ad-service stand-in.
        Do("click MenuGame/Main/Ad", "click MenuGame/Main/Play");
        Assert.Contains("ad: reward video shown", Host.Log);
        // Seven Next clicks move from Girl1 to Girl8, a girl that the other test cannot reach
        // without the ad.
        for (int i = 0; i < 7; i++) Do("click MenuGame/Selection/GirlUI/Next");
        // Six Hair+ clicks lead to Hair6, and the single Hat+ below leads to Hat2.
        for (int i = 0; i < 6; i++) Do("click MenuGame/Selection/GirlUI/Hair+");
        Do("click MenuGame/Selection/GirlUI/Hat+", "click MenuGame/Selection/Start", "wait 0.1");
        var girl = Find("Player/Girls/Girl8");
        Assert.False(Find("Player/Girls/Girl1").activeSelf);
        Assert.True(girl.activeSelf && girl.GetComponent<CharacterControllerUser>().enabled);
        Assert.True(girl.transform.Find(Head + "HairsCollection/Hair6").gameObject.activeSelf);
        Assert.True(girl.transform.Find(Head + "HatsCollection/Hat2").gameObject.activeSelf);
    }

    [Fact]
    public void WithoutTheAdGirlsHairWingsAndHatsStopAtTheirEnds()
    {
        ToTown();
        Do("click MenuGame/Main/Play");
        string ui = "click MenuGame/Selection/GirlUI/";
        // Each round clicks Next, Hair+, Wings+ and Hat+ once, and each choice has to stop at its
        // last allowed value rather than wrap around.
        for (int i = 0; i < 7; i++) Do(ui + "Next", ui + "Hair+", ui + "Wings+", ui + "Hat+");
        Do(ui + "Hat-", ui + "Hat-", ui + "Hat-");
        var girl = Find("Player/Girls/Girl3").transform;
        Assert.True(girl.gameObject.activeSelf);
        Assert.False(Find("Player/Girls/Girl4").activeSelf);
        Assert.True(girl.Find(Head + "HairsCollection/Hair2").gameObject.activeSelf);
        // Hair3 stays off, so the hair stopped at Hair2.
        Assert.False(girl.Find(Head + "HairsCollection/Hair3").gameObject.activeSelf);
        Assert.True(girl.Find("Armature/PelvisRoot/Hips/Spine/Spine1/Spine2/Spine3/WingsMochilas/Wings3").gameObject.activeSelf);
        Assert.True(girl.Find(Head + "HatsCollection/Hat1").gameObject.activeSelf);
        Do("click MenuGame/Selection/Switch", "click MenuGame/Selection/BoyUI/Next", "click MenuGame/Selection/BoyUI/Next");
        Assert.True(Shown("Player/Boys/Boy2"));
        // After switching to boys, the Switch button's label reads Boy.
        Assert.Equal("Boy", Find<Text>("MenuGame/Selection/Switch/Text").text);
    }
}

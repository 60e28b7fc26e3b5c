/*
 * Checks how the player picks up, uses and drops the lantern, umbrella, stick and knife, with F to
 * pick up or drop and E to use. Results are read from the objects under the hand, the animator's
 * Lamp and Umbrella bools and its Punch triggers. It also checks which item F takes when two have
 * been near, and where F leaves the held item in hand.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 10: items (PlayerActions, Weapon).
public class ItemTests : GameTest
{
    static Animator Anim { get { return Player.GetComponent<Animator>(); } }
    /// <summary>
    /// An item counts as held while a child of that name exists under the hand, so a drop has to
    /// move it out of the hand.
    /// </summary>
    static bool Held(string item) { return Find("Player/Girls/Girl1/Hand/" + item) != null; }
    /// <summary>
    /// Counts the Punch triggers fired so far, one per swing that is let through.
    /// </summary>
    static int Punches { get { return Anim.Triggers.Count(t => t == "Punch"); } }

    [Fact]
    public void LanternLightsUmbrellaAndStickSwingAndEachIsDropped()
    {
        Play();
        Teleport("Lantern");
        Do("key F", "key E");
        Assert.True(Held("Lantern") && Anim.GetBool("Lamp"));
        Assert.True(Find("Player/Girls/Girl1/Hand/Lantern/LinternaGlass/Light").activeSelf);
        Assert.True(Find<Light>("Player/Girls/Girl1/Hand/Lantern/LinternaGlass").enabled);
        // Exactly one log entry may be the lantern sound.
        Assert.Single(Host.Log, "sound: lantern");
        Do("key E", "key F");
        Assert.False(Held("Lantern") || Anim.GetBool("Lamp") || Find("Lantern/LinternaGlass/Light").activeSelf);
        Teleport("Umbrella");
        Do("key F");
        Assert.True(Held("Umbrella") && Anim.GetBool("Umbrella"));
        // E lowers the umbrella only for a moment, and a second later Umbrella is true again.
        Do("key E");
        Assert.False(Anim.GetBool("Umbrella"));
        Do("wait 1");
        Assert.True(Anim.GetBool("Umbrella"));
        Do("key F");
        Assert.False(Held("Umbrella") || Anim.GetBool("Umbrella"));
        Teleport("Stick");
        Do("key F", "key E");
        Assert.True(Held("Stick") && Find<Weapon>("Player/Girls/Girl1/Hand/Stick").isAttacking);
        Assert.Equal(2, Punches);
        Do("wait 1", "key F");
        Assert.False(Held("Stick") || Find<Weapon>("Stick").isAttacking);
        // The dropped stick is no longer kinematic, so physics moves it again.
        Assert.False(Find<Rigidbody>("Stick").isKinematic);
    }

    [Fact]
    public void AfterOneOfTwoItemsAroundThePlayerIsGoneFPicksUpTheOther()
    {
        Play();
        Teleport("Stick");
        // The knife is put on the player and the stick then moved 10 units away, so only the knife
        // is near when F is pressed.
        Find("Knife").transform.position = Player.transform.position;
        Do("wait 0.1");
        Find("Stick").transform.position += new Vector3(-10, 0, 0);
        Do("wait 0.1", "key F");
        Assert.True(Held("Knife"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NoDropNextToADoorOrATownspersonAndNoSecondSwingWithinASecond()
    {
        Play();
        Teleport("Knife");
        // The second E comes 0.5 seconds after the first and adds no Punch, and the F after it
        // leaves the knife in hand.
        Do("key F", "key E", "wait 0.5", "key E", "key F");
        Assert.True(Held("Knife"));
        Assert.Equal(1, Punches);
        Do("wait 0.5", "key E");
        // Another 0.5 seconds makes a full second since the first swing, so this E counts.
        Assert.Equal(2, Punches);
        Do("wait 1");
        Teleport("Door");
        // Next to the door F opens it instead of dropping the knife.
        Do("key F");
        Assert.True(Held("Knife") && Find<DoorSystem>("Door").isOpen);
        Teleport("Luis");
        // Next to a townsperson F opens the conversation panel and the knife stays held.
        Do("key F");
        Assert.True(Held("Knife") && Find("GameState/PanelConversation").activeSelf);
    }
}

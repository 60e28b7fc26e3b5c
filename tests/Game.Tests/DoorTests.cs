/*
 * Checks doors: F in a door's trigger opens it with Open1, and a townsperson walking past reopens
 * a door the player closed and leaves it open.
 */
using UnityEngine;
using Xunit;

// Job 8: doors; DoorSystem's rule.
public class DoorTests : GameTest
{
    [Fact]
    public void PlayerInTheDoorsTriggerPressesFAndTheDoorOpens()
    {
        Play();
        Teleport("Door");
        Do("key F");
        var door = Find<DoorSystem>("Door");
        Assert.True(door.isOpen);
        Assert.Contains("Open1", door.GetComponent<Animator>().Triggers);
    }

    [Fact]
    public void ATownspersonOpensAClosedDoorAndNeverClosesIt()
    {
        Play();
        Teleport("Door");
        Do("key F", "key F");
        Teleport("Car");
        Do("wait 8");
        Assert.True(Find("NPC/Ana").transform.position.x > 25);
        Assert.True(Find<DoorSystem>("Door").isOpen);
        // Player opens, player closes, then the townsperson opens; no Close follows.
        Assert.Equal(new[] { "Open1", "Close", "Open1" }, Find<Animator>("Door").Triggers);
    }
}

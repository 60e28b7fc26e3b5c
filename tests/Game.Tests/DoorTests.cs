using UnityEngine;
using Xunit;

// Job 8: doors.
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
}

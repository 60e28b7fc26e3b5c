/*
 * Checks that the one GameState survives a trip to Extra and back: click, pickup and hit sounds, a
 * counted kill with vibration, a pause holding an attack's timed wait, and pitches within 0.9 to
 * 1.1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 28: one GameState across scenes: sounds, pause, kills, vibration.
public class GameStateTests : GameTest
{
    [Fact]
    public void OneGameStateAfterExtraAndBackPlaysSoundsAndCountsAKnockoutWithVibration()
    {
        ToTown();
        var gs = GameState.Instance;
        Do("click MenuGame/Main/Extras", "wait 1", "click MenuExtras/Menu/Back", "wait 1");
        Assert.Equal("BelriliaDia", Host.ActiveScene);
        // Single throws unless exactly one object carries a GameState, and Same requires it to be
        // the one held before the trip.
        Assert.Same(gs, Host.AllObjects().Select(g => g.GetComponent<GameState>()).Single(s => s != null));
        Do("click MenuGame/Main/Play", "click MenuGame/Selection/Start");
        Assert.Contains("sound: click", Host.Log);
        Teleport("Stick");
        Do("key F", "key E");
        Assert.Contains("sound: pickup", Host.Log);
        Teleport("Luis");
        Assert.Equal(1, gs.Kills);
        Assert.Contains("vibrate", Host.Log);
        Assert.Contains("sound: hit", Host.Log);
    }

    [Fact]
    public void PauseHoldsWaitForSecondsAndSoundPitchIsGivenInPercent()
    {
        Play();
        Teleport("Stick");
        Do("key F", "key E", "key Escape", "wait 2", "click MenuGame/Pause/Buttons/Resume");
        var pa = Player.GetComponent<PlayerActions>();
        // Two seconds passed in pause and the attack still runs, so the pause held its wait; one
        // more second of play ends it.
        Assert.True(pa.isAttacking);
        var pitches = Host.AllObjects().Where(g => g.name == "SoundPlayers(Clone)").Select(g => g.GetComponent<AudioSource>().pitch).ToList();
        Assert.NotEmpty(pitches);
        Assert.All(pitches, p => Assert.InRange(p, 0.9f, 1.1f));
        Do("wait 1");
        Assert.False(pa.isAttacking);
    }
}

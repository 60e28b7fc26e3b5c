/*
 * Drives the car with typed commands: in by F or the HUD button, lights and camera by key or
 * on-screen button, out by the UI button, F or the pause menu, then checks that the player, main
 * camera and walking come back.
 */
using EnterExit;
using UnityEngine;
using Xunit;

// Job 9: the car (EnterExitSingle, SpawnPoint).
public class CarTests : GameTest
{
    /// <summary>
    /// All three must hold: the car UI shown, the player object inactive, and the enter zone's
    /// isinvehicle flag set.
    /// </summary>
    static bool Driving { get { return Shown("CarUI") && !Player.activeSelf && Find<EnterExitSingle>("Car/EnterZone").isinvehicle; } }

    [Fact]
    public void FEntersLightsCameraAndTheMobileButtonsDriveTheCarAndGetOut()
    {
        Play();
        Teleport("Car");
        Do("key F", "wait 0.6");
        Assert.True(Driving && Shown("Car/CamaraAuto") && !Shown("GameState/MainCameraGame") && Find<UnityStandardAssets.Vehicles.Car.CarController>("Car").enabled);
        Do("key L", "key C");
        Assert.True(Shown("Car/Lights") && Shown("Car/CamaraAutoOutside") && !Shown("Car/CamaraAuto"));
        Do("click CarUI/Exit", "wait 0.1");
        Assert.True(Player.activeSelf && Shown("GameState/MainCameraGame") && Shown("GameState/MobileInput") && !Shown("CarUI"));
        Assert.True(Player.GetComponent<CharacterControllerUser>().enabled);
        // Getting out leaves the player within 0.01 of (97.8, 0, 0).
        Assert.True(Vector3.Distance(new Vector3(97.8f, 0, 0), Player.transform.position) < 0.01f);
        Do("click MenuGame/HUD/Enter Car", "wait 0.6", "click CarUI/Lights", "click CarUI/Camera");
        Assert.True(Driving && !Shown("Car/Lights") && Shown("Car/CamaraAutoOutside"));
        Do("key F");
        Assert.True(Player.activeSelf && !Shown("CarUI"));
    }

    [Fact]
    public void TheEnteringFDoesNotExitAndEscapeGetsOutAsFDoes()
    {
        Play();
        Teleport("Car");
        // The second F comes 0.3 s after the entering one; Driving afterwards shows it did not
        // take the player out.
        Do("key F", "wait 0.3", "key F", "key L", "wait 0.3");
        Assert.True(Driving && !Shown("Car/Lights"));
        Do("key Escape", "click MenuGame/Pause/Buttons/Resume");
        Assert.True(Player.activeSelf && !Shown("CarUI") && !Shown("Car/CamaraAuto"));
        Assert.True(Shown("GameState/MainCameraGame") && Player.GetComponent<CharacterControllerUser>().enabled);
        var before = Player.transform.position;
        // Half a second on Vertical must move the player more than 1 unit, so walking works again.
        Do("axis Vertical 1", "wait 0.5", "axis Vertical 0");
        Assert.True(Vector3.Distance(before, Player.transform.position) > 1);
    }
}

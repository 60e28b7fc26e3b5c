/*
 * Checks places in the town: the chair, a stand shown by date, the PC's screens, a
 * place-of-interest panel, the kiosk's news and changelog panels, the football service camera, the
 * moving water and clothing bound to a body's bones. Most tests start play, teleport to the place
 * and press F or click a button. They then read positions, active flags, animator triggers,
 * material textures or mesh data.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 7 (chair), 18 (weekend object), 19 (PC) and PCplayer's rule, 20 (place of interest),
// 21 (news kiosk, its changelog shown: issue 5), 22 (football camera), 25 (water), 26 (clothing).
public class PlacesTests : GameTest
{
    [Fact]
    public void FSitsThePlayerOnTheChairAndFAgainGetsHerUpWhereSheStood()
    {
        Play();
        Teleport("Chair");
        // The standing position is kept so the position after getting up can be compared with it.
        var stood = Player.transform.position;
        Do("key F", "wait 2");
        Assert.True(Vector3.Distance(Find("Chair/SitPlace").transform.position, Player.transform.position) < 0.01f);
        // While she is seated the character controller is disabled.
        Assert.False(Player.GetComponent<CharacterControllerUser>().enabled);
        Do("key F");
        // Exactly Sitdown and then Getup were fired, in that order and no others.
        Assert.Equal(new[] { "Sitdown", "Getup" }, Player.GetComponent<Animator>().Triggers);
        Assert.True(Vector3.Distance(stood, Player.transform.position) < 0.01f);
        Assert.True(Player.GetComponent<CharacterControllerUser>().enabled);
    }

    [Fact]
    public void TheWeekendStandIsThereOnlyOnWeekendsAndTheFirstOfNovember()
    {
        ToTown();
        var today = DateTime.Today;
        // The expected answer is worked out from today's date. For example, a Wednesday that falls
        // on 1 November still shows the stand.
        bool shown = today.DayOfWeek == DayOfWeek.Saturday || today.DayOfWeek == DayOfWeek.Sunday || (today.Month == 11 && today.Day == 1);
        // The stand's absence is checked as Find returning null, not as an inactive object.
        Assert.Equal(shown, Find("WeekendStand") != null);
    }

    /// <summary>
    /// Reads the PC's state from the name of the texture on the screen's material.
    /// </summary>
    static string Screen { get { return Find<Renderer>("PC/Screen").material.mainTexture.name; } }

    [Fact]
    public void FTurnsThePcOnItBootsToAScreenAndFTurnsItOff()
    {
        Play();
        Teleport("PC");
        Do("key F");
        Assert.Equal("screen_boot", Screen);
        Do("wait 2.5");
        // After booting, the screen may show either the desktop or the game.
        Assert.Contains(Screen, new[] { "screen_desktop", "screen_game" });
        Do("key F");
        Assert.Equal("screen_off", Screen);
    }

    [Fact]
    public void ThePcCannotBeTurnedOffWhileItBoots()
    {
        Play();
        Teleport("PC");
        // F one second into the 2.5-second boot is ignored, so the boot screen stays and the boot
        // ends after the remaining 1.5 seconds.
        Do("key F", "wait 1", "key F");
        Assert.Equal("screen_boot", Screen);
        Do("wait 1.5");
        Assert.Contains(Screen, new[] { "screen_desktop", "screen_game" });
    }

    [Fact]
    public void APlaceOfInterestShowsItsTextOnArrivalAndHidesOnLeaving()
    {
        Play();
        Teleport("Viewpoint");
        Assert.Equal("The old clock tower, built when the town was founded.", Find<Text>("Viewpoint/PanelInfo/Text").text);
        Teleport("Kiosk");
        // Leaving for the kiosk fires Salida after the Intro fired on arrival.
        Assert.Equal(new[] { "Intro", "Salida" }, Find<Animator>("Viewpoint/PanelInfo").Triggers);
    }

    // The text and picture come from the news server stand-in the start runs (stubs/news).
    [Fact]
    public void TheKioskShowsTheNewsAndPictureFromTheServerAndAChangelogKioskItsChangelog()
    {
        Play();
        Teleport("Kiosk");
        Do("click Hub UI/Button News", "wait 0.1");
        // The expected text is read from the served changelog file in the build's base directory,
        // and the news panel and the changelog panel must both show that same text.
        var changelog = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "news/updates.example/assets/changelogs/simucona/changeslog.txt"));
        Assert.True(Find("Hub UI/News").activeSelf);
        // Opening the news hides both the player and the HUD.
        Assert.False(Player.activeSelf);
        Assert.False(Find("MenuGame/HUD").activeSelf);
        Assert.Equal(changelog, Find<Text>("Hub UI/Text").text);
        var picture = Find<Image>("Hub UI/News/Image").sprite.texture;
        // The picture must arrive at its full size of 4 by 3.
        Assert.Equal((4, 3), (picture.width, picture.height));
        Do("click Hub UI/News/Exit");
        Assert.False(Find("Hub UI/News").activeSelf);
        Assert.True(Player.activeSelf);
        Teleport("Changelog");
        Do("click Hub UI/Button Changelog", "wait 0.1");
        Assert.True(Find("Hub UI/Changelog").activeSelf && !Player.activeSelf);
        Assert.Equal(changelog, Find<Text>("Hub UI/Changelog/Text").text);
        Do("click Hub UI/Changelog/Exit");
        Assert.False(Find("Hub UI/Changelog").activeSelf);
        Assert.True(Player.activeSelf);
    }

    [Fact]
    public void WalkingOntoTheFootballFieldTogglesTheServiceCamera()
    {
        Play();
        Teleport("Football");
        Assert.True(Find("Football/ServiceCamera").activeSelf);
        Teleport("Water");
        Teleport("Football");
        // Entering a second time turns the service camera off again.
        Assert.False(Find("Football/ServiceCamera").activeSelf);
    }

    [Fact]
    public void TheWaterScrollsItsTextureAndWavesItsSurface()
    {
        Play();
        var water = Find("Water");
        float Offset() { return water.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").y; }
        float before = Offset();
        Do("wait 1");
        // The texture offset moves by 1 in one second, compared to two decimal places.
        Assert.Equal(1, Offset() - before, 2);
        var mesh = water.GetComponent<MeshFilter>().mesh;
        var heights = Array.ConvertAll(mesh.vertices, v => v.y);
        // Every vertex height stays within 0.2 of zero, and there must be crests above 0.05 and
        // troughs below -0.05, so a flat surface fails.
        Assert.All(heights, y => Assert.InRange(y, -0.2f, 0.2f));
        Assert.True(Array.Exists(heights, y => y > 0.05f) && Array.Exists(heights, y => y < -0.05f));
        Assert.NotEqual(new Vector2(1 / 11f, 0), mesh.uv[1]);
    }

    [Fact]
    public void ClothingIsBoundToTheBodysSkeleton()
    {
        ToTown();
        var shirt = Find<SkinnedMeshRenderer>("Mannequin/Shirt").bones;
        // Bones are compared by scene path: the shirt is bound to the hips, the spine and the
        // head, and the cap only to the head.
        Assert.Equal(new[] { "Mannequin/Body/Skeleton/Hips", "Mannequin/Body/Skeleton/Hips/Spine", "Mannequin/Body/Skeleton/Hips/Spine/Head" }, Array.ConvertAll(shirt, b => Host.PathOf(b.gameObject)));
        var cap = Find<SkinnedMeshRenderer>("Mannequin/Cap").bones;
        Assert.Equal(new[] { "Mannequin/Body/Skeleton/Hips/Spine/Head" }, Array.ConvertAll(cap, b => Host.PathOf(b.gameObject)));
    }

    [Fact]
    public void ClothingBonesKeepTheirSlotsWhenTheSkeletonLacksOneOrListsThemInAnotherOrder()
    {
        ToTown();
        var vest = new GameObject("Vest");
        var bones = vest.AddComponent<SkinnedMeshRenderer>();
        // The skeleton has no Tail, so that slot must become null while Head stays in slot 1.
        bones.bones = new[] { new GameObject("Tail").transform, new GameObject("Head").transform };
        vest.AddComponent<Equipmentizer>().target = Find("Mannequin/Body");
        var hat = new GameObject("Hat");
        var hatBones = hat.AddComponent<SkinnedMeshRenderer>();
        // The hat lists Head before Hips, the reverse of the skeleton's nesting, and each slot
        // must keep its own bone.
        hatBones.bones = new[] { new GameObject("Head").transform, new GameObject("Hips").transform };
        hat.AddComponent<CombineAnimation>().SourceObject = Find("Mannequin/Body");
        // A short wait gives both components time to rebind the bones before the checks.
        Do("wait 0.1");
        Assert.Null(bones.bones[0]);
        Assert.Equal("Mannequin/Body/Skeleton/Hips/Spine/Head", Host.PathOf(bones.bones[1].gameObject));
        Assert.Equal(new[] { "Mannequin/Body/Skeleton/Hips/Spine/Head", "Mannequin/Body/Skeleton/Hips" }, Array.ConvertAll(hatBones.bones, b => Host.PathOf(b.gameObject)));
    }
}

// The ghost chapter of the town: three triggers in a row behind the door, then three notes, each
// telling of an item that lies a few steps away, and a shelf where the items go.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// door, sun and music come from Town. place adds a named spot at x, z to the pause menu's list
    /// of places.
    /// </summary>
    static void Ghost(DoorSystem door, GameObject sun, GameObject music, Action<string, float, float> place)
    {
        var gh = Go("GhostEvent");
        var eg = gh.AddComponent<EventGhost>();
        eg.door = door;
        eg.sun = sun;
        eg.principalSound = music;
        eg.skyOriginal = Mat("sky_day");
        eg.SkyNigh = Mat("sky_night");
        eg.fogColor = new Color(0.05f, 0.05f, 0.1f);
        eg.NoteClipOpen = Clip("note");
        // The ghost, its particles, the blood and the cut-scene camera are all created inactive.
        // The camera is also tagged MainCamera.
        eg.Ghost = Go("Ghost", gh, 20, 0, 12, false);
        eg.Ghost.AddComponent<Animator>();
        eg.Particles = Go("Particles", gh, 20, 0, 6, false);
        eg.blood = Go("Blood", gh, 20, 0, 6, false);
        eg.CutSceneCamera = Go("CutSceneCamera", gh, 20, 2, 2, false, "MainCamera");
        Cam(eg.CutSceneCamera);

        // Builds a 3 by 2 by 2 trigger on the line x = 20 at depth z, with an EventCollider on it.
        EventCollider Trigger(string name, float z, bool active)
        {
            var g = Go(name, gh, 20, 0, z, active);
            Box(g, V(3, 2, 2));
            return g.AddComponent<EventCollider>();
        }
        // The triggers sit at z 6, 10 and 14. Only EventStart starts active. The other two are
        // also stored by name through indexes 1 and 2, so this array's order matters.
        eg.eventCollider = new[] { Trigger("EventStart", 6, true), Trigger("EventTwo", 10, false), Trigger("EventThree", 14, false) };
        eg.EventTwo = eg.eventCollider[1].gameObject;
        eg.EventThree = eg.eventCollider[2].gameObject;
        // These places match the three trigger positions.
        place("Ghost", 20, 6);
        place("Ghost 2", 20, 10);
        place("Ghost 3", 20, 14);

        // A pickup starts inactive. Its trigger capsule is 2 m tall with its centre raised 1 m, so
        // it spans from the ground up to 2 m.
        GameObject Pickup(string name, float x, float z)
        {
            var g = Go(name, gh, x, 0, z, false);
            Capsule(g, 0.8f, 2, true).center = V(0, 1, 0);
            g.AddComponent<EventCollider>();
            return g;
        }
        eg.GhostNotes = new GameObject[3];
        eg.GhostItems = new GameObject[3];
        eg.ItemsPositons = new GameObject[3];
        eg.LightsCollection = new GameObject[2];
        // For i = 2, the note is at (16, 18) and the item at (12, 18), while the shelf slot is at
        // (24, 1, 12). Shelf slots are 1 m apart; notes and items are 4 m apart.
        for (int i = 0; i < 3; i++)
        {
            eg.GhostNotes[i] = Pickup("Note" + (i + 1), 16, 10 + 4 * i);
            eg.GhostItems[i] = Pickup("Item" + (i + 1), 12, 10 + 4 * i);
            eg.ItemsPositons[i] = Go("ItemPosition" + (i + 1), gh, 24, 1, 10 + i);
            place("Note " + (i + 1), 16, 10 + 4 * i);
            place("Item " + (i + 1), 12, 10 + 4 * i);
        }
        for (int i = 0; i < 2; i++)
        {
            eg.LightsCollection[i] = Go("Lamp" + (i + 1), gh, 18 + 4 * i, 0, 8);
            // Each lamp gets a child LamparaHigh 3 m up that holds a disabled Light.
            Go("Ligth", Go("LamparaHigh", eg.LightsCollection[i], 0, 3, 0)).AddComponent<Light>().enabled = false;
        }

        // The notes canvas: the open note, the side list of notes read, the chapter title.
        var canvas = Go("GhostCanvas", active: false);
        eg.canvastexto = canvas;
        eg.PanelNotaS = Go("PanelNotaS", canvas, active: false);
        eg.panelnota = Label(eg.PanelNotaS, "Note").gameObject;
        Btn(eg.PanelNotaS, "Close", "ui_ok", eg.Close_note);
        eg.panelLateralNotas = Go("SideNotes", canvas, active: false);
        eg.GhostNotesUI = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // k is a copy made on each pass, so each lambda opens its own note. Capturing i
            // directly would give every button the final value 3.
            int k = i;
            // With no key and plain text, the label has no TextoUI. The buttons start inactive.
            eg.GhostNotesUI[i] = Btn(eg.panelLateralNotas, "Note" + (i + 1), null, () => eg.OpenNote(k), "Note " + (i + 1), false).gameObject;
        }
        eg.PanelText = Go("GhostTitle", active: false);
        // Index 0 is the chapter label and index 1 the name label.
        eg.TitleText = new GameObject[] { Label(eg.PanelText, "Chapter").gameObject, Label(eg.PanelText, "Name").gameObject };
    }
}

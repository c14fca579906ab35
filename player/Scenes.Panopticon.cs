/*
 * Builds two scenes. Panopticon gives MainPanopticon a head at the player's origin with a reticle
 * one ahead of it, a red detection colour, a baked room and a room prefab holding two prisoners
 * and their pose slots. Memento stands one prisoner three ahead of a head 1.6 high and hands it to
 * mementoMain.
 */
using UnityEngine;

public static partial class Scenes
{
    static void Panopticon()
    {
        MainPanopticon main = MainScript<MainPanopticon>("panopticon");
        main.cam = Head(Obj("player"), 0);
        main.detectColor = new Color(1, 0, 0);
        Obj("detection").AddComponent<AudioSource>();
        GameObject reticle = Shape("VRGUI", main.cam, 0, 0, 1, Color.white);
        reticle.AddComponent<Reticle>();
        main.roomBaked = Room(Obj("roomBaked"));
        GameObject room = Room(Engine.Prefab(Obj("room")));
        Prisoner(room, "prisoner");
        Prisoner(room, "prisonerWoman");
        // The pose slots, state_0 to state_2, face the tower's centre (the cell's forward).
        foreach (string state in new[] { "obedient", "disobedient" })
            for (int i = 0; i < 3; i++) Obj(state + "_" + i, room, 0.3f * i - 0.3f, 0, state == "obedient" ? 0 : 0.3f);
        main.roomPrefab = room;
    }

    static GameObject Room(GameObject room)
    {
        foreach (string part in new[] { "walls", "bedbox", "floor", "bed", "pillow", "sink", "toilet" })
            Shape(part, room, 0, 0, 0, Color.white).GetComponent<Renderer>().lightmapIndex = 0;
        return room;
    }

    static GameObject Prisoner(GameObject parent, string name)
    {
        GameObject prisoner = Obj(name, parent);
        prisoner.AddComponent<Prisoner>();
        prisoner.AddComponent<Animator>();
        // The body is the first renderer under the prisoner, so Prisoner.Awake takes it as its
        // mesh.
        Shape("body", prisoner, 0, 0.9f, 0, Color.white);
        return prisoner;
    }

    static void Memento()
    {
        GameObject character = Prisoner(null, "prisoner");
        character.transform.position = new Vector3(0, 0, 3);
        MainScript<mementoMain>("memento").character = character;
        Head(null, 1.6f);
    }
}

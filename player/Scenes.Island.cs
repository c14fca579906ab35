/*
 * Builds the island: mainIsland gets its arm colours from skin to red, the player's head 0.5 up
 * carries the colour curves and the IslandOverlay veil, and an arm mesh, an orange fruit 30 ahead
 * and a synth source complete it.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    static void Island()
    {
        mainIsland main = MainScript<mainIsland>("island");
        main.startArmColor = new Color(0.9f, 0.75f, 0.65f);
        main.endArmColor = new Color(1, 0.45f, 0.35f);
        GameObject player = Obj("player");
        player.AddComponent<CharacterController>();
        GameObject head = Head(player, 0.5f);
        head.AddComponent<ColorCorrectionCurves>();
        head.AddComponent<IslandOverlay>();
        Obj("arm", Obj("armContainer")).AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = "arm" };
        Shape("fruit mesh", Obj("fruit", null, 0, 0.5f, 30), 0, 0, 0, new Color(1, 0.3f, 0));
        Obj("synth").AddComponent<AudioSource>();
    }
}

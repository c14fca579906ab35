/*
 * Builds beingBeta: three chimps with chimpBehavior and an AudioSource at x -4, 0 and 4, six
 * ahead, and a head 1.2 high.
 */
using UnityEngine;

public static partial class Scenes
{
    static void BeingBeta()
    {
        MainScript<mainBeingBeta>("beingBeta");
        for (int i = 0; i < 3; i++)
        {
            GameObject chimp = Obj("chimp" + i, null, 4 * i - 4, 0, 6);
            chimp.AddComponent<chimpBehavior>();
            chimp.AddComponent<AudioSource>();
        }
        Head(null, 1.2f);
    }
}

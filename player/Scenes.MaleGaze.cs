/*
 * Builds maleGaze: a head 1.6 high, an elevator ding, a person two ahead and twice as tall as
 * wide, with a collider for gaze rays, and six black floor markers from x -0.5 to 0.5 overhead.
 */
using UnityEngine;

public static partial class Scenes
{
    static void MaleGaze()
    {
        MainScript<MainMaleGaze>("maleGaze");
        Head(null, 1.6f);
        Obj("elevatorDing").AddComponent<AudioSource>();
        GameObject guy = Obj("guy", null, 0, 1, 2);
        guy.transform.localScale = new Vector3(1, 2, 1);
        guy.AddComponent<ElevatorPerson>();
        guy.AddComponent<Collider>();
        Shape("guySkin", guy, 0, 0, 0, Color.white);
        for (int n = 1; n <= 6; n++) Shape("floor" + n, null, 0.2f * n - 0.7f, 2.6f, 1.5f, Color.black);
    }
}

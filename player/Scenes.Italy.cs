/*
 * Builds Italy: a player raised 0.8 with a head 0.8 above it, a phone with its flash and camera,
 * three named sound objects, and five landmarks placed round the origin, each with Landmark, a
 * sound and a coloured model.
 */
using UnityEngine;

public static partial class Scenes
{
    static void Italy()
    {
        MainScript<mainItaly>("italy");
        GameObject player = Obj("player", null, 0, 0.8f, 0);
        player.AddComponent<CharacterController>();
        Head(player, 0.8f);
        GameObject phone = Obj("phone");
        phone.AddComponent<AudioSource>();
        Shape("phoneFlash", phone, 0, 0, 0, Color.white);
        Obj("phoneCamera", phone).AddComponent<Camera>();
        foreach (string sound in new[] { "teleportSound", "movementSound", "ambientSound" }) Obj(sound).AddComponent<AudioSource>();

        // One gradient, two coloured and two white landmarks, so that each of Landmark's branches runs.
        string[] names = { "ferrara", "firenze", "pisa", "roma", "puglia" };
        Color[] colors = { Color.white, new Color(0.8f, 0.4f, 0.2f), Color.white, new Color(0.9f, 0.8f, 0.5f), Color.white };
        for (int i = 0; i < names.Length; i++)
        {
            // Each landmark is 72 degrees on from the last and 7.5 farther away: ferrara is 30
            // straight ahead on z, firenze 37.5 away at 72 degrees toward x, and so on out to
            // puglia at 60.
            float angle = 72 * i * Mathf.Deg2Rad, distance = 30 + 7.5f * i;
            GameObject landmark = Obj(names[i], null, distance * Mathf.Sin(angle), 0, distance * Mathf.Cos(angle));
            landmark.AddComponent<Landmark>();
            landmark.AddComponent<AudioSource>();
            // Shape gives each model its own material, so the gradient values set on ferrara reach
            // no other landmark.
            Material material = Shape(names[i] + " model", landmark, 0, 1, 0, colors[i]).GetComponent<Renderer>().sharedMaterial;
            if (i == 0)
            {
                material.SetColor("_topcolor", new Color(0.9f, 0.9f, 1));
                material.SetColor("_bottomcolor", new Color(0.5f, 0.4f, 0.3f));
                material.SetFloat("_size", 4);
            }
        }
    }
}

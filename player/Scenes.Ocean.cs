/*
 * Builds the ocean: mainOcean gets a sound source, colour ranges for depth, light shafts and sun
 * flare, and an ambiance object. The player is a weightless rigidbody carrying the head at its
 * centre, plankton particles, slug blood and a death point. It also gets water, three shafts, a
 * sun with its flare, and three prefabs: a low-pass sound source, a slug of seven joints and a
 * body, and trilobite pieces.
 */
using UnityEngine;

public static partial class Scenes
{
    static void Ocean()
    {
        mainOcean main = MainScript<mainOcean>("ocean");
        main.gameObject.AddComponent<AudioSource>();
        main.colorDeep = new Color(0, 0.05f, 0.2f);
        main.colorShallow = new Color(0.1f, 0.5f, 0.7f);
        main.shaftMinColor = new Color(0.2f, 0.3f, 0.4f, 0.2f);
        main.shaftMaxColor = new Color(0.8f, 0.9f, 1, 0.8f);
        main.sunFlareMinColor = new Color(0.3f, 0.3f, 0.4f);
        main.sunFlareMaxColor = new Color(1, 1, 0.9f);
        Obj("world");
        GameObject player = Obj("player");
        Rigidbody body = player.AddComponent<Rigidbody>();
        // With no gravity the player floats, and drag 1 slows it whenever it is not pushed.
        body.useGravity = false;
        body.drag = 1;
        Head(player, 0);
        GameObject plankton = Obj("plankton", player);
        plankton.AddComponent<ParticleSystem>();
        plankton.AddComponent<particlesRoll>();
        Shape("water", null, 0, 0, 0, Color.white);
        // The shafts stand at x -6, 0 and 6, eight below and twelve ahead.
        for (int i = 0; i < 3; i++) Shape("underwaterShaft" + i, null, 6 * i - 6, -8, 12, Color.white);
        Obj("sunFlare", null, 0, 40, 30).AddComponent<LensFlare>();
        Obj("sun", null, 0, 40, 30).AddComponent<Light>();
        Obj("slugBlood", player).AddComponent<ParticleSystem>();
        Obj("slugDeath", player, 0, -2, 1);
        main.ambiance = Obj("ambiance");

        GameObject source = Engine.Prefab(Obj("source"));
        source.AddComponent<AudioSource>();
        source.AddComponent<AudioLowPassFilter>();
        main.sourcePrefab = source;

        GameObject slug = Engine.Prefab(Obj("slug"));
        slug.AddComponent<SeaCreature>();
        // Joints run from x 0 to -2.4 in steps of 0.4; the body at -1.2 sits at the middle of the
        // chain.
        for (int i = 1; i <= 7; i++) Obj("joint" + i, slug, 0.4f - 0.4f * i).AddComponent<Rigidbody>().useGravity = false;
        Shape("body", slug, -1.2f, 0, 0, Color.white).AddComponent<SimpleFresnel>();
        main.slugPrefab = slug;

        GameObject pieces = Engine.Prefab(Obj("trilobitePieces"));
        for (int i = 0; i < 5; i++) Obj("piece" + i, pieces, 0.3f * i).AddComponent<Rigidbody>().useGravity = false;
        main.trilobitePiecesPrefab = pieces;
    }
}

/*
 * Builds adLand: a bus carries the player and a blinking head along a five-point path, with three
 * tagged billboards and eight car paths beside it, a display with rotating parts and a cyberspace
 * backdrop. Logo, car and popup templates go to mainAdLand as prefabs.
 */
using UnityEngine;

public static partial class Scenes
{
    static void AdLand()
    {
        mainAdLand main = MainScript<mainAdLand>("adLand");
        main.wearSoundEffect = new AudioClip { name = "wear", length = 1 };
        GameObject busPath = Obj("busPath");
        // Points pt01 to pt05 lie at z 0, 10, 20, 30 and 40; their names sort in that order, which
        // is the order SplineController reads them in.
        for (int i = 1; i <= 5; i++) Obj("pt0" + i, busPath, 0, 0, 10 * i - 10);
        GameObject bus = Obj("bus");
        bus.AddComponent<SplineController>().SplineRoot = busPath;
        bus.AddComponent<SplineInterpolator>();
        GameObject player = Obj("player", bus, 0, 1);
        player.AddComponent<CharacterController>();
        Head(player, 0.7f).AddComponent<blinkCamera>();

        // Two beside the road, the second more than twice as wide as it is tall, and one far off.
        float[,] billboards = { { 3, 2, 10, 2, 1.5f }, { -3, 2, 25, 5, 2 }, { 40, 2, 20, 2, 2 } };
        for (int i = 0; i < 3; i++)
        {
            GameObject billboard = Shape("billboard" + i, null, billboards[i, 0], billboards[i, 1], billboards[i, 2], Color.white);
            billboard.tag = "billboard";
            // Columns 3 and 4 are the width and height: billboard1 is 5 by 2.
            billboard.transform.localScale = new Vector3(billboards[i, 3], billboards[i, 4], 1);
        }

        for (int i = 1; i <= 8; i++)
        {
            // Paths sit at x -13, -16 and so on down to -34, each with three points at z 0, 30 and
            // 60.
            GameObject carPath = Obj("carPath" + i, null, -10 - 3 * i);
            for (int j = 1; j <= 3; j++) Obj("pt0" + j, carPath, 0, 0, 30 * j - 30);
        }

        GameObject display = Obj("oculusDisplay");
        display.AddComponent<AudioSource>();
        GameObject oculus = Obj("oculus", display, 0, 1);
        oculus.AddComponent<AudioSource>();
        oculus.AddComponent<oculusRotate>();
        Shape("cone", display, 0, 0.5f, 0, Color.white);
        Shape("cyberSpace", null, 0, 0, 0, Color.black);
        Obj("VRLogo", null, 0, 3, 5).AddComponent<ConstantRotation>();

        GameObject logo = Engine.Prefab(Obj("logo"));
        // The logo cycles white, red and blue.
        logo.AddComponent<logoCycle>().colors = new[] { Color.white, new Color(1, 0, 0), new Color(0, 0, 1) };
        logo.AddComponent<Animator>();
        logo.AddComponent<AudioSource>().clip = new AudioClip { name = "jingle", length = 2 };
        logo.AddComponent<SpriteRenderer>();
        main.logoPrefab = logo;

        GameObject car = Engine.Prefab(Obj("carContainer"));
        car.AddComponent<SplineController>();
        Shape("car", car, 0, 0, 0, Color.white);
        main.carPrefab = car;
        main.popupPrefab = Engine.Prefab(Shape("popup", null, 0, 0, 0, Color.white));
    }
}

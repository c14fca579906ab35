// The player's blank scenes: stand-ins for the piece's Unity scenes. Each builder makes blank objects
// that carry the names, children, components and fields that the scripts look up, and no art.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The scenes in build order. The drone scene has no script in this project: it is empty.</summary>
    public static void Register()
    {
        Engine.scenes.Clear();
        Add("titles", Titles);
        Add("ocean", Ocean);
        Add("island", Island);
        Add("beingBeta", BeingBeta);
        Add("maleGaze", MaleGaze);
        Add("italy", Italy);
        Add("adLand", AdLand);
        Add("panopticon", Panopticon);
        Add("drone", () => { });
        Add("memento", Memento);
    }

    static void Add(string name, Action build) => Engine.scenes.Add((name, build));

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>An object with a renderer and its own blank material of that colour.</summary>
    static GameObject Shape(string name, GameObject parent, float x, float y, float z, Color color)
    {
        GameObject o = Obj(name, parent, x, y, z);
        o.AddComponent<Renderer>().sharedMaterial = new Material { name = name, color = color };
        return o;
    }

    /// <summary>The Main Camera, the player's head.</summary>
    static GameObject Head(GameObject parent, float height)
    {
        GameObject head = Obj("Main Camera", parent, 0, height, 0);
        head.tag = "MainCamera";
        head.AddComponent<Camera>();
        return head;
    }

    static T MainScript<T>(string name) where T : Component
    {
        GameObject o = Obj(name);
        T main = o.AddComponent<T>();
        if (name != "titles" && name != "memento") o.AddComponent<levelFader>();
        return main;
    }
}

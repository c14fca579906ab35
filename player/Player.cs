// The start: it does the host's part and no more. It builds the named scene from blank objects (Scenes),
// runs the engine stand-in's frame loop, and feeds the user's commands from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps one session's state in static fields, so Start must run before any Execute; a later Start
/// begins a fresh session on the writer it is given.
/// </summary>
public static class Player
{
    static TextWriter output;
    static GameObject lookTarget;

    public static void Main(string[] args) => Run(args.Length > 0 ? args[0] : "titles", Console.In, Console.Out);

    /// <summary>Starts at the scene and runs one command a line until the input or the program ends.</summary>
    public static void Run(string scene, TextReader input, TextWriter writer)
    {
        Start(scene, writer);
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null) Execute(line);
    }

    public static void Start(string scene, TextWriter writer)
    {
        // Every float.Parse below, the F2 time stamp and Set's Convert.ChangeType then use a dot
        // as the decimal mark, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        output = writer;
        lookTarget = null;
        Engine.Reset();
        Scenes.Register();
        Engine.output = line => output.WriteLine($"[{Time.time:F2}] {line}");
        Engine.Load(Engine.SceneIndex(scene));
    }

    public static void Execute(string line)
    {
        // Text after '#' is dropped, and a null separator splits on any whitespace with empty
        // entries removed, so "hold w 2  # walk" gives hold, w, 2; blank and comment-only lines do
        // nothing.
        string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        switch (w[0])
        {
            case "wait": Frames(w[1]); break;
            case "hold": Hold(w[1], w[2]); break;
            case "press": Hold(w[1], "0"); break;
            case "click": Engine.mouseDown = true; Frames("0"); break;
            case "look":
                // Rest joins every word after the command, so names with spaces, such as "fruit
                // mesh", can be found.
                lookTarget = GameObject.Find(Rest(w));
                if (lookTarget == null) Engine.output("no object " + Rest(w));
                break;
            case "turn":
                lookTarget = null;
                // The arguments are yaw, then pitch, then an optional roll, while Euler takes
                // pitch first: "turn 90 10" gives Euler(10, 90, 0).
                Camera.main.transform.rotation = Quaternion.Euler(float.Parse(w[2]), float.Parse(w[1]), w.Length > 3 ? float.Parse(w[3]) : 0);
                break;
            case "inspect": Inspect(Rest(w)); break;
            case "set": Set(w[1], w[2], string.Join(" ", w.Skip(3))); break;
            case "load": Engine.Load(Engine.SceneIndex(w[1])); break;
            default: Engine.output("unknown command " + w[0]); break;
        }
    }

    static string Rest(string[] words) => string.Join(" ", words.Skip(1));

    static void Hold(string key, string seconds)
    {
        // Key names match without regard to case, so "w" gives KeyCode.W; the key stays in
        // Engine.keys for all the frames and is removed after them.
        KeyCode k = Enum.Parse<KeyCode>(key, true);
        Engine.keys.Add(k);
        Frames(seconds);
        Engine.keys.Remove(k);
    }

    /// <summary>Runs that many seconds of frames, at least one; the head keeps facing the look target.</summary>
    static void Frames(string seconds)
    {
        // Seconds become whole frames: if Time.deltaTime were 0.02, "wait 1" would run 50 frames,
        // and "wait 0" or anything under half a frame still runs one.
        int n = Math.Max(1, (int)Math.Round(float.Parse(seconds) / Time.deltaTime));
        for (int i = 0; i < n && !Engine.quit; i++)
        {
            if (lookTarget != null && Camera.main != null) Camera.main.transform.LookAt(lookTarget.transform.position);
            Engine.Step();
        }
    }

    /// <summary>
    /// Matches exact names among active objects only; every match is used, so inspect and set act
    /// on all objects that share a name.
    /// </summary>
    static GameObject[] Named(string name) => Engine.objects.Where(o => o.name == name && o.activeInHierarchy).ToArray();

    static void Inspect(string name)
    {
        foreach (GameObject o in Named(name))
        {
            Engine.output("inspect " + name + " at " + o.transform.position + " turned " + o.transform.eulerAngles);
            foreach (Component c in o.GetComponents<Component>().Skip(1))
                output.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ",
                    c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => f.Name + "=" + Show(f.GetValue(c)))));
        }
    }

    /// <summary>
    /// Order matters: Material prints its properties, string comes before IEnumerable so text is
    /// not split into chars, and IDictionary comes before it so a Hashtable shows only its count.
    /// </summary>
    static string Show(object v) => v switch
    {
        null => "null",
        Material m => m.ToString(),
        UnityEngine.Object u => u == null ? "null" : u.name,
        string s => s,
        float f => f.ToString("0.###"),
        IDictionary d => "{" + d.Count + " entries}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]",
        _ => v.ToString()
    };

    /// <summary>Sets a public field as Unity's inspector would: a number, a bool, a text, or texts split at commas.</summary>
    static void Set(string name, string member, string value)
    {
        string[] p = member.Split('.');
        foreach (GameObject o in Named(name))
            foreach (Component c in o.GetComponents<Component>().Where(c => c.GetType().Name == p[0]))
            {
                FieldInfo f = c.GetType().GetField(p[1]);
                if (f == null) { Engine.output("no field " + member); continue; }
                // A string[] field takes the text split at commas, with spaces kept; other types
                // go through Convert.ChangeType, so "1.5" fills a float and "true" a bool.
                f.SetValue(c, f.FieldType == typeof(string[]) ? value.Split(',') : Convert.ChangeType(value, f.FieldType));
            }
    }
}

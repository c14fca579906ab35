using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player's scenes as `dotnet run --project player` does, on input lines of the test's own.</summary>
static class Play
{
    public static StringWriter output;

    public static string Run(string scene, params string[] input)
    {
        output = new StringWriter();
        Player.Run(scene, new StringReader(string.Join("\n", input)), output);
        return output.ToString();
    }

    public static void Do(params string[] input)
    {
        foreach (string line in input) Player.Execute(line);
    }

    /// <summary>The time at which the player first printed the text.</summary>
    public static float When(string text)
    {
        Match m = Regex.Match(output.ToString(), @"\[([\d.]+)\] " + Regex.Escape(text));
        Assert.True(m.Success, "never printed: " + text);
        return float.Parse(m.Groups[1].Value);
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
}

/*
 * Runs the italy scene. Gazing at each landmark in turn for 5 s digitizes and dissolves it, and
 * then leads to adLand. Pressing q while the screen is recorded saves screenshots and fades to the
 * island about 2 s later.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ItalyTests
{
    static readonly string[] landmarks = { "ferrara", "firenze", "pisa", "roma", "puglia" };

    /// <summary>
    /// The dissolve is read from the material on the landmark's first child, not on the landmark
    /// itself.
    /// </summary>
    static Material Model(Landmark landmark) => landmark.transform.GetChild(0).GetComponent<Renderer>().material;

    [Fact]
    public void Photographing_each_landmark_dissolves_it_and_leads_to_adLand()
    {
        Play.Run("italy");
        Landmark[] taken = new Landmark[5];
        for (int i = 0; i < 5; i++)
        {
            taken[i] = Play.Get<Landmark>(landmarks[i]);
            Play.Do("look " + landmarks[i], "wait 5");
            Assert.True(taken[i].digitized);
        }
        // Only the first four are checked to be inactive; the fifth is only checked to be
        // digitized.
        for (int i = 0; i < 4; i++) Assert.False(taken[i].gameObject.activeSelf);
        // The gradient and coloured landmarks dissolve in the shader, the white ones through alpha.
        Assert.Equal(1, Model(taken[0]).GetFloat("_dissolve"));
        Assert.Equal(1, Model(taken[1]).GetFloat("_dissolve"));
        Assert.Equal(0, Model(taken[2]).color.a);
        Play.Do("wait 5");
        Assert.Equal("adLand", Play.Scene);
    }

    [Fact]
    public void Q_fades_to_the_island_while_the_screen_is_recorded()
    {
        // q comes at 1 s. At 2.9 s the scene is still italy, yet frames 0 and 30 are already on
        // disk.
        Play.Run("italy", "set italy mainItaly.screenRecording true", "wait 1", "press q", "wait 1.9");
        Assert.Equal("italy", Play.Scene);
        Assert.True(File.Exists("screenshot0.png") && File.Exists("screenshot30.png"));
        Play.Do("wait 0.2");
        Assert.Equal("island", Play.Scene);
        // Removing the shots keeps leftover files from satisfying the File.Exists check in a later
        // run.
        foreach (string shot in Directory.GetFiles(".", "screenshot*.png")) File.Delete(shot);
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFaderTests
{
    [Fact]
    public void The_fade_out_at_a_scene_end_loads_the_scene_it_named_after_its_time()
    {
        // Looking away from every chimp: after 5 s of submission beingBeta fades out over 2 s to maleGaze.
        string output = Play.Run("beingBeta", "turn 180 0", "wait 12");
        float fadeStart = output.Split('\n').Where(l => l.StartsWith("[") && float.TryParse(l.Substring(l.IndexOf(']') + 2), out float s) && s > 5)
            .Select(l => float.Parse(l.Substring(1, l.IndexOf(']') - 1))).First();
        Assert.InRange(Play.When("load maleGaze") - fadeStart, 2f, 2.04f);
        Assert.Equal("maleGaze", Play.Scene);
        Assert.Equal(1, AudioListener.volume, 2);
    }
}

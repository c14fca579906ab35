/*
 * Runs the titles scene with four set title strings, records each new non-empty title text as the
 * player steps on, then checks all four showed in order and the ocean loaded on time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitlesTests
{
    [Fact]
    public void Each_title_shows_in_turn_then_the_ocean_loads_on_time()
    {
        Play.Run("titles", "set titles mainTitles.titleStrings one,two,three,four");
        List<string> shown = new List<string>();
        while (Play.Scene == "titles" && Time.time < 30)
        {
            string text = Play.Get<Text>("title").text;
            // Text equal to the last recorded one is skipped, so each title counts once however
            // long it stays up.
            if (!string.IsNullOrEmpty(text) && (shown.Count == 0 || shown[shown.Count - 1] != text)) shown.Add(text);
            Play.Do("wait 0");
        }
        Assert.Equal(new[] { "one", "two", "three", "four" }, shown);
        // 4 s, then 0.4 s a title, 4 s of black, 4 s of credit and 3 s from the fade.
        Assert.Equal("ocean", Play.Scene);
        Assert.InRange(Time.time, 15 + 0.4f * 4, 15 + 0.4f * 4 + 0.25f);
    }
}

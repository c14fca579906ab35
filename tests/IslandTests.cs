/*
 * Runs the island scene twice. Staring at the fruit draws the player past z 20, brings out the
 * arm, dims the overlay and then leads to beingBeta. Turning away leaves the player at the origin,
 * with no arm and the overlay at 1.
 */
using UnityEngine;
using Xunit;

public class IslandTests
{
    [Fact]
    public void Looking_at_the_fruit_draws_the_player_to_it_and_the_arm_out()
    {
        Play.Run("island", "look fruit", "wait 15");
        Assert.True(GameObject.Find("player").transform.position.z > 20);
        Assert.NotNull(GameObject.Find("arm"));
        Assert.True(Play.Get<IslandOverlay>("Main Camera").intensity < 0.5f);
        Play.Do("wait 10");
        Assert.Equal("beingBeta", Play.Scene);
    }

    [Fact]
    public void Looking_away_leaves_the_player_where_it_stood()
    {
        // The turn comes before any time passes, so the fruit stays out of view for the whole 5 s.
        Play.Run("island", "turn 180 0", "wait 5");
        Assert.Equal(Vector3.zero, GameObject.Find("player").transform.position);
        Assert.Null(GameObject.Find("arm"));
        Assert.Equal(1, Play.Get<IslandOverlay>("Main Camera").intensity);
    }
}

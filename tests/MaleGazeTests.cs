/*
 * Runs the maleGaze elevator. Each floor's emission turns white times 10 in turn, while the guy's
 * x-ray value, on the script and on the skin shader, stays near 6 even after the player looks
 * away. The ride ends in italy.
 */
using UnityEngine;
using Xunit;

public class MaleGazeTests
{
    /// <summary>
    /// Compares the colour exactly, so an emission near white times 10 but not equal to it counts
    /// as unlit.
    /// </summary>
    static bool Lit(int floor) => Play.Get<Renderer>("floor" + floor).material.GetColor("_EmissionColor") == Color.white * 10;

    [Fact]
    public void The_ride_lights_each_floor_while_the_gaze_x_rays_the_guy()
    {
        Play.Run("maleGaze", "look guy", "wait 3");
        Assert.True(Lit(1) && !Lit(2));
        // The precision 1 rounds both values to one decimal, so the x-ray must lie within about
        // 0.05 of 6.
        Assert.Equal(6, Play.Get<ElevatorPerson>("guy").xRay, 1);
        Assert.Equal(6, Play.Get<Renderer>("guySkin").material.GetFloat("_xRay"), 1);
        Play.Do("turn 180 0", "wait 2");
        Assert.True(Lit(2) && !Lit(1));
        Assert.Equal(6, Play.Get<ElevatorPerson>("guy").xRay, 1);
        Play.Do("wait 18");
        Assert.True(Lit(6));
        Play.Do("wait 2.2");
        Assert.Equal("italy", Play.Scene);
    }
}

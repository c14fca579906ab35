/*
 * Runs the ocean scene four ways: climbing to the surface reaches the island, a creature stared at
 * pulls the player up and is eaten, rolling the head rolls the plankton, and escape quits with
 * time stopped.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class OceanTests
{
    [Fact]
    public void Holding_up_from_the_bottom_reaches_the_surface_and_the_island()
    {
        Play.Run("ocean", "hold uparrow 5", "wait 1.5");
        Assert.Equal("island", Play.Scene);
    }

    [Fact]
    public void A_creature_looked_at_pulls_the_player_in_and_is_eaten()
    {
        Play.Run("ocean", "wait 4");
        // The creature is the root object above its joint1, so the whole creature is checked.
        GameObject creature = GameObject.Find("joint1").transform.root.gameObject;
        ArrayList slugs = Play.Get<mainOcean>("ocean").slugs;
        float depth = GameObject.Find("player").transform.position.y;
        Play.Do("look joint1", "wait 8");
        Assert.Contains("KILL", Play.output.ToString());
        // Uses == rather than Assert.Null so that UnityEngine.Object's equality decides whether
        // the destroyed creature counts as null.
        Assert.True(creature == null);
        Assert.DoesNotContain(creature, slugs.ToArray());
        Assert.True(GameObject.Find("player").transform.position.y > depth + 2);
    }

    [Fact]
    public void Rolling_the_head_rolls_the_plankton()
    {
        Play.Run("ocean", "wait 1", "turn 0 0 30", "wait 0");
        // GetParticles fills at most 1000 and returns how many it copied.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];
        Assert.True(Play.Get<ParticleSystem>("plankton").GetParticles(particles) > 50);
        Assert.Equal(30, particles[0].rotation, 2);
    }

    [Fact]
    public void Escape_ends_the_run()
    {
        string output = Play.Run("ocean", "wait 1", "press escape", "wait 5", "inspect player");
        Assert.EndsWith("quit", output.Trim());
        // Time stays between 1 and 1.05 s, so the 5 s wait after escape does not advance it.
        Assert.InRange(Time.time, 1, 1.05f);
    }
}

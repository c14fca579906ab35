/*
 * Checks that staring at chimp0 for 4.6 s makes only that chimp attack, with its attack one-shot,
 * and that 2.1 s later the scene loads again with a chimp0 that has not attacked.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BeingBetaTests
{
    [Fact]
    public void Staring_at_a_chimp_makes_it_attack_and_the_scene_load_again()
    {
        Play.Run("beingBeta", "look chimp0", "wait 4.6");
        chimpBehavior chimp = Play.Get<chimpBehavior>("chimp0");
        Assert.True(chimp.attacked);
        Assert.Equal("chimpAttack", Play.Get<AudioSource>("chimp0").oneShot.name);
        Assert.Equal(0, Play.Get<chimpBehavior>("chimp1").aggression);
        Play.Do("wait 2.1");
        // Two matches mean the first load and the reload after the attack.
        Assert.Equal(2, Regex.Matches(Play.output.ToString(), "load beingBeta").Count);
        Assert.False(Play.Get<chimpBehavior>("chimp0").attacked);
    }
}

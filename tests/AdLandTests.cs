using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AdLandTests
{
    [Fact]
    public void The_bus_ride_the_popups_and_the_headset_lead_to_the_panopticon()
    {
        Play.Run("adLand", "wait 4.5");
        // The bus is beside the first billboard: it is open, the one ahead and the far one closed.
        Assert.True(Play.Get<Billboard>("billboard0").isOpen);
        Assert.False(Play.Get<Billboard>("billboard1").isOpen);
        Assert.False(Play.Get<Billboard>("billboard2").isOpen);
        Assert.True(Play.Get<Billboard>("billboard0").logoScript.enabled);

        List<string> input = new List<string> { "wait 8" };
        for (int i = 0; i < 12; i++) input.AddRange(new[] { "turn 0 0", "wait 0.7", "turn 30 0", "wait 0.7" });
        Play.Do(input.ToArray());
        Assert.Equal("VR", Play.Get<mainAdLand>("adLand").phase);
        Play.Do("look oculus", "wait 38");
        Assert.True(Play.When("load panopticon") > 45);
    }
}

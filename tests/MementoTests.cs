/*
 * Checks that the prisoner is alive after 1 s and that a single click kills him and puts his
 * animator in the death state.
 */
using UnityEngine;
using Xunit;

public class MementoTests
{
    [Fact]
    public void A_click_kills_the_character()
    {
        Play.Run("memento", "wait 1");
        Assert.False(Play.Get<Prisoner>("prisoner").dead);
        Play.Do("click");
        Assert.True(Play.Get<Prisoner>("prisoner").dead);
        Assert.Equal("death", Play.Get<Animator>("prisoner").state);
    }
}

/*
 * Runs the panopticon. Aiming the head at a nearby disobedient prisoner brings up the VR GUI and
 * full exposure without moving the player, and leads to the drone scene. Looking up with no one in
 * sight lifts the player to y 20 under 400 cells.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanopticonTests
{
    [Fact]
    public void Staring_at_a_disobedient_prisoner_exposes_him_and_leads_to_the_drone()
    {
        Play.Run("panopticon", "turn 0 90", "wait 0");
        Vector3 head = Camera.main.transform.position;
        // First throws if no disobedient prisoner stands within 5.5 of the head.
        Prisoner suspect = Engine.objects.Select(o => o.GetComponent<Prisoner>())
            .Where(p => p != null && p.disobedient && Vector3.Distance(p.transform.position, head) < 5.5f).First();
        Vector3 d = suspect.transform.position - head;
        float yaw = Mathf.Rad2Deg * (float)System.Math.Atan2(d.x, d.z);
        // Pitch is negated because positive pitch looks down; for d = (0, -3, 4), yaw is 0 and
        // pitch is +36.9, tilting the view down onto the prisoner.
        float pitch = -Mathf.Rad2Deg * (float)System.Math.Atan2(d.y, System.Math.Sqrt(d.x * d.x + d.z * d.z));
        Play.Do($"turn {yaw} {pitch}", "wait 1");
        Assert.NotNull(GameObject.Find("VRGUI"));
        Assert.InRange(suspect.exposure, 0.9f, 1.1f);
        Assert.Equal(head.y, Camera.main.transform.position.y, 1);
        Play.Do("wait 7");
        Assert.Equal("drone", Play.Scene);
    }

    [Fact]
    public void With_no_one_in_sight_the_player_rises_and_the_tower_grows_above()
    {
        Play.Run("panopticon", "turn 0 90", "wait 20");
        // With precision 1, y must round to 20.0, so after 20 s the player has risen 20 from the
        // origin.
        Assert.Equal(20, GameObject.Find("player").transform.position.y, 1);
        Assert.Null(GameObject.Find("VRGUI"));
        GameObject[] cells = Engine.objects.Where(o => o.name == "room(Clone)").ToArray();
        Assert.Equal(400, cells.Length);
        Assert.True(cells.Max(c => c.transform.position.y) > 30);
    }
}

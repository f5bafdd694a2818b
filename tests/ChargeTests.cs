/*
 * Builds the charge scene and checks it through the host: red advances while green stays at its
 * start, the barrel matching an enemy raises its status and size, the beam shows only while
 * firing, and status holds before it decays. A barrel that does not match blue leaves it alone
 * while another speeds it up, and contacts that run the player's health out load scene 4.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ChargeTests
{
    [Fact]
    public void MatchingBarrelChargesEnemyAndContactsLoadSceneFour()
    {
        ChargeScene scene = ChargeScene.Build();
        Host.Frames(25);
        Assert.True(scene.red.transform.position.z < 6);
        Assert.Equal(new Vector3(-20, 1, 20), scene.green.transform.position);

        Host.AimAt(scene.gun.viewCamera, scene.red.transform.position);
        Host.Hold("Fire1", 25);
        Assert.Equal(0.5f, scene.red.statusPercent, 2);
        Assert.Equal(1.5f, scene.red.transform.localScale.x, 2);
        LineRenderer beam = scene.gun.lineRays[0];
        Assert.True(beam.enabled);
        Assert.Equal(scene.gun.barrelEnd.position, beam.GetPosition(0));
        Host.Frames(1);
        Assert.False(beam.enabled);

        Host.Until(() => scene.player.playerHealth <= 0);
        // The load is expected a frame after health runs out, so one more frame passes before the
        // check.
        Host.Frames(1);
        Assert.Equal(4, SceneManager.loadedIndex);
    }

    [Fact]
    public void StatusHoldsThenDecays()
    {
        ChargeScene scene = ChargeScene.Build();
        Host.Frames(1);
        Host.AimAt(scene.gun.viewCamera, scene.red.transform.position);
        Host.Hold("Fire1", 25);
        float status = scene.red.statusPercent;
        Host.Frames(20);
        Assert.Equal(status, scene.red.statusPercent);
        Host.Frames(20);
        Assert.True(scene.red.statusPercent < status);
    }

    [Fact]
    public void SelectionWrapsAndOnlyTheMatchingBarrelChangesBlue()
    {
        ChargeScene scene = ChargeScene.Build();
        Host.Frames(1);
        // Q from barrel 0 wraps to 2 and E from 2 wraps back to 0, so selection runs over indices
        // 0 to 2.
        Host.Press(KeyCode.Q);
        Assert.Equal(2, scene.gun.barrelSelected);
        Host.Press(KeyCode.E);
        Assert.Equal(0, scene.gun.barrelSelected);

        Host.AimAt(scene.gun.viewCamera, scene.blue.transform.position);
        Host.Hold("Fire1", 10);
        Assert.Equal(0, scene.blue.statusPercent);
        Assert.Equal(0.5f, scene.blue.thisAgent.speed);

        Host.Press(KeyCode.Q);
        Host.AimAt(scene.gun.viewCamera, scene.blue.transform.position);
        Host.Hold("Fire1", 10);
        Assert.True(scene.blue.thisAgent.speed > 0.5f);
    }

    [Fact]
    public void FallStartsFromRestAfterStandingOnTheGround()
    {
        ChargeScene scene = ChargeScene.Build();
        float drop = FpsTests.DropAfterTheGround(scene.player.controller);
        Assert.True(drop < 3 * scene.player.gravity * Time.deltaTime * Time.deltaTime);
    }
}

/*
 * Each test builds a fresh orbit scene, advances it frame by frame through Host while holding
 * buttons or forcing contacts with EngineLoop.Touch, and then reads the player, the attack
 * spawner, the nucleus and the camera shaker. The assertions compare values before and after an
 * action, so they check the change that the action causes. Scene loads end up in
 * SceneManager.loadedIndex and time in Time.time, and these are shared by every test.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class OrbitTests
{
    [Fact]
    public void RingSwitchesCostEnergyAndStopAtTheLastRing()
    {
        OrbitScene scene = OrbitScene.Build();
        Electron2D player = scene.player;
        Host.Frames(1);
        // A hold on the first frame is expected to leave the tracker at 0.
        Host.Hold("Fire1", 1);
        Assert.Equal(0, player.orbitalTracker);

        Host.Frames(25);
        float energy = player.energy;
        Host.Hold("Fire1", 1);
        // The hold that switches rings is expected to change energy by 0.4 - 10. A blocked switch
        // later changes it by only 0.4, so 10 is what the switch itself costs.
        Assert.Equal(energy + 0.4f - 10, player.energy, 3);
        Host.Frames(30);
        Assert.Equal(3, player.distanceFromTarget);
        // The label shows displayedEnergy rounded, so a value of 57.6 reads "Energy: 58".
        Assert.Equal("Energy: " + Mathf.Round(player.displayedEnergy), player.energyText.text);

        // Each hold is followed by 40 frames so that the glide finishes before the next hold.
        for (int i = 0; i < 2; i++)
        {
            Host.Hold("Fire1", 1);
            Host.Frames(40);
        }
        Assert.Equal(3, player.orbitalTracker);
        energy = player.energy;
        Host.Hold("Fire1", 1);
        Assert.Equal(3, player.orbitalTracker);
        // At the last ring the tracker stays at 3 and no cost is taken, only the 0.4.
        Assert.Equal(energy + 0.4f, player.energy, 3);
        Host.Hold("Fire2", 1);
        Host.Frames(40);
        Assert.Equal(4, player.distanceFromTarget);

        // A click in the middle of a glide carries on from where the player is.
        Host.Hold("Fire2", 1);
        Host.Frames(10);
        float distance = player.distanceFromTarget;
        Host.Hold("Fire2", 1);
        // The gap may be at most 0.1, so the second click must not make the player jump.
        Assert.InRange(distance - player.distanceFromTarget, 0, 0.1f);
    }

    [Fact]
    public void LivesBoostersAndEnemyHitsUntilTheLastLifeLoadsSceneFour()
    {
        OrbitScene scene = OrbitScene.Build();
        Electron2D player = scene.player;
        // Another frame passes so that the life icons catch up with health.
        Host.Until(() => player.health == 2);
        Host.Frames(1);
        Assert.Equal(2, player.lifeCounter.childCount);

        Host.Until(() => GameObject.FindGameObjectsWithTag("Key").Length > 0);
        float shown = player.displayedEnergy;
        EngineLoop.Touch(player.gameObject, GameObject.FindGameObjectsWithTag("Key")[0]);
        // Touching a Key adds 30 to displayedEnergy at once, with no frames in between.
        Assert.Equal(shown + 30, player.displayedEnergy);

        EngineLoop.Touch(player.gameObject, scene.attacks.electronHolder.GetChild(0).gameObject);
        Host.Frames(2);
        Assert.Equal(1, player.health);
        Assert.False(player.vulnerable);
        // A second hit while not vulnerable must leave health at 1.
        EngineLoop.Touch(player.gameObject, scene.attacks.electronHolder.GetChild(0).gameObject);
        Assert.Equal(1, player.health);
        Assert.NotEqual(new Vector3(0, 0, -10), scene.shaker.transform.localPosition);
        Host.Frames(20);
        Assert.True(player.vulnerable);
        // Twenty frames bring back vulnerability and return the shaker to (0, 0, -10).
        Assert.Equal(new Vector3(0, 0, -10), scene.shaker.transform.localPosition);

        // Time.time < 60 caps the loop if scene 4 never loads. A hit is forced only while the
        // player is vulnerable, so each hit costs a life.
        while (SceneManager.loadedIndex != 4 && Time.time < 60)
        {
            if (scene.attacks.electronHolder.childCount > 0 && player.vulnerable)
            {
                EngineLoop.Touch(player.gameObject, scene.attacks.electronHolder.GetChild(0).gameObject);
            }
            Host.Frames(1);
        }
        Assert.Equal(0, player.lifeCounter.childCount);
    }

    [Fact]
    public void AtomSpinsSpawnsFiresLightAndThrowsElectrons()
    {
        OrbitScene scene = OrbitScene.Build();
        Host.Frames(500);
        // After 500 frames the angle must be 30 * 10 % 360 = 300 degrees, compared to zero decimal
        // places.
        Assert.Equal(30 * 10 % 360, scene.attacks.effectorRotator.eulerAngles.z, 0);
        Assert.True(scene.attacks.energyHolder.childCount > 0);
        Assert.True(scene.nucleus.transform.childCount > 0);
        // The radius tracks the child count, so 60 children give 2.
        Assert.Equal(scene.nucleus.transform.childCount / 30f, scene.nucleus.nucleusRadius);

        // A thrown electron is told apart from held ones by having no parent.
        GameObject thrown = GameObject.FindGameObjectsWithTag("Enemy").First(e => e.GetComponent<EnemyElectron>() != null && e.transform.parent == null);
        Assert.True(thrown.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(5, thrown.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Host.Frames(250);
        // Unity's equality makes a destroyed object compare equal to null.
        Assert.True(thrown == null);
    }

    [Fact]
    public void ElectronSpawnedAtNoneAndThrownAtSeven()
    {
        OrbitScene scene = OrbitScene.Build();
        Transform holder = scene.attacks.electronHolder;
        // With the holder empty, the decision spawns one electron.
        scene.attacks.ElectronDecision();
        Assert.Equal(1, holder.childCount);
        for (int i = 1; i < 7; i++)
        {
            scene.attacks.SpawnEffector(scene.attacks.electron, holder);
        }
        // With seven electrons the decision adds none and instead sets "Yeeting" on the first one.
        scene.attacks.ElectronDecision();
        Assert.Equal(7, holder.childCount);
        Assert.True(holder.GetChild(0).GetComponent<EnemyElectron>().anim.GetBool("Yeeting"));
    }
}

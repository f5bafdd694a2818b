/*
 * Each test builds the first-person scene and drives it through the host frame by frame, checking
 * walking and looking along the player's facing, gravity, the tilt limit, keys gathered into a
 * turning ring and given to gem holders to open a gate, the flag, goal and door switch, the
 * turret's sight, charge and shots, and the gauntlet's shards. Input is static, so a helper that
 * sets an axis clears it again. Many expected values rest on a 0.02 s frame, 100 frames making 2
 * s.
 */
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FpsTests
{
    [Fact]
    public void WalkAndLookFollowFacingWithGravityAndClampedTilt()
    {
        FpsScene scene = FpsScene.Build();
        Host.Frames(1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(1, scene.healthSlider.value);

        Host.Axis("Vertical", 1, 25);
        // Both walks give 5 units a second at 0.02 s a frame: 25 frames move 2.5 along z, and
        // after the turn 10 frames move 1 along x.
        Assert.Equal(2.5f, scene.player.transform.position.z, 2);
        Assert.True(scene.player.transform.position.y < 1);

        Host.Axis("Mouse X", 9, 5);
        // Look input turns 2 degrees per unit a frame: 9 for 5 frames makes 90, and one frame of 1
        // on Horizontal Look later adds 2 more.
        Assert.Equal(90, scene.player.transform.eulerAngles.y, 2);
        Assert.Equal(90, scene.rig.transform.eulerAngles.y, 2);
        Host.Axis("Vertical", 1, 10);
        Assert.Equal(1, scene.player.transform.position.x, 2);

        Host.Axis("Mouse Y", 10, 10);
        // 10 for 10 frames would tilt 200 degrees, but the tilt stops at 300, that is 60 degrees
        // with the forward axis raised.
        Assert.Equal(300, scene.rig.tiltObj.localEulerAngles.x, 2);
        // Looking back from past the limit tilts at once; the vertical look axis tilts too, and the
        // horizontal one turns.
        Host.Axis("Mouse Y", -1, 1);
        Assert.Equal(302, scene.rig.tiltObj.localEulerAngles.x, 2);
        Host.Axis("Vertical Look", -1, 1);
        Assert.Equal(304, scene.rig.tiltObj.localEulerAngles.x, 2);
        Host.Axis("Horizontal Look", 1, 1);
        Assert.Equal(92, scene.player.transform.eulerAngles.y, 2);

        // After standing on the ground, walking off starts the fall from rest.
        Assert.True(DropAfterTheGround(scene.player.controller) < 3 * scene.player.gravity * Time.deltaTime * Time.deltaTime);
    }

    /// <summary>
    /// Stands the player on the ground for 2 s, then returns its drop in the first frame off it.
    /// </summary>
    public static float DropAfterTheGround(CharacterController controller)
    {
        // 100 frames of 0.02 s make 2 s; a fall speed left growing that long would drop about 2 ×
        // gravity × 0.02 in the next frame, far over the 3 × gravity × 0.0004 bound callers
        // assert.
        controller.isGrounded = true;
        Host.Frames(100);
        controller.isGrounded = false;
        float height = controller.transform.position.y;
        Host.Frames(1);
        return height - controller.transform.position.y;
    }

    [Fact]
    public void KeysRingEvenlyAndFourGemsOpenTheGate()
    {
        FpsScene scene = FpsScene.Build();
        Host.Frames(1);
        // A holder touched before any key is gathered stays empty.
        EngineLoop.Touch(scene.player.gameObject, scene.gemHolders[0].gameObject);
        Host.Frames(1);
        Assert.False(scene.gemHolders[0].filled);

        foreach (GameObject key in scene.keys)
        {
            EngineLoop.Touch(scene.gatherer.gameObject, key);
        }
        Host.Frames(1);
        Transform ring = scene.keyHolder.transform;
        float[] angles = Enumerable.Range(0, 5).Select(i =>
        {
            Vector3 d = ring.GetChild(i).position - ring.position;
            return Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        }).ToArray();
        for (int i = 1; i < 5; i++)
        {
            // Adding 360 before % 360 keeps each gap positive where Atan2 wraps from 180 to -180:
            // angles 144 then -144 give (-288 + 360) % 360 = 72, a fifth of a turn.
            Assert.Equal(72, (angles[i] - angles[i - 1] + 360) % 360, 0);
        }
        Host.Frames(25);
        Vector3 turned = ring.GetChild(0).position - ring.position;
        // 25 frames are 0.5 s, so the expected 45 degrees means the ring turns at 90 degrees a
        // second.
        Assert.Equal(angles[0] + 45, Mathf.Atan2(turned.x, turned.z) * Mathf.Rad2Deg, 0);

        for (int i = 0; i < 4; i++)
        {
            Assert.False(scene.gate.gateOpen);
            EngineLoop.Touch(scene.player.gameObject, scene.gemHolders[i].gameObject);
            Host.Frames(2);
        }
        Assert.True(scene.gate.gateOpen);
        Assert.False(scene.gate.gateObj.activeSelf);
        Assert.Equal(1, ring.childCount);
        Assert.Equal(4, scene.gate.gemsGiven);
        Assert.True(scene.gemHolders[0].pedestal.GetChild(0).eulerAngles.y > 0);
    }

    [Fact]
    public void FlagGoesToHandAndWinsAtGoalAndSwitchOpensDoors()
    {
        FpsScene scene = FpsScene.Build();
        Host.Frames(1);
        EngineLoop.Touch(scene.player.gameObject, scene.flag.gameObject);
        Assert.Same(scene.player.flagHand, scene.flag.transform.parent);
        EngineLoop.Touch(scene.flag.gameObject, scene.goal);
        Assert.True(scene.winText.activeSelf);
        EngineLoop.Touch(scene.player.gameObject, scene.switchObject);
        Assert.False(scene.doors.activeSelf);
    }

    [Fact]
    public void TurretShotsCostHealthUntilSceneThreeLoads()
    {
        FpsScene scene = FpsScene.Build();
        scene.PlayTurret();
        Assert.Equal(0, scene.player.playerHealth);
        Assert.Equal(0, scene.healthSlider.value);
        Assert.Equal(3, SceneManager.loadedIndex);
    }

    [Fact]
    public void BlockedLineDrainsChargeAndWallRemovesStoppedShot()
    {
        FpsScene scene = FpsScene.Build();
        Host.Frames(1);
        Assert.False(scene.turret.canSee);
        Walk(scene, 1);
        Host.Frames(10);
        Walk(scene, -1);
        float charge = scene.turret.shotTimer;
        Host.Frames(5);
        // 5 frames are 0.1 s, so losing 0.05 means the charge drains at half a unit a second while
        // the player is hidden.
        Assert.Equal(charge - 0.05f, scene.turret.shotTimer, 3);

        // A shot fired as the player steps back behind the wall stops there and is gone 5 s later.
        Walk(scene, 1);
        Host.Frames(25);
        GameObject shot = scene.turret.currentShot;
        Host.Axis("Vertical", -1, 20);
        Host.Frames(30);
        Assert.Equal(Vector3.zero, shot.GetComponent<Rigidbody>().velocity);
        Host.Frames(250);
        // Comparing with == relies on a destroyed object comparing equal to null; the 250 frames
        // are 5 s.
        Assert.True(shot == null);
        Assert.Equal(5, scene.player.playerHealth);
    }

    [Fact]
    public void TurretWhoseRayMissesThePlayerUpCloseStopsAiming()
    {
        FpsScene scene = FpsScene.Build();
        scene.player.transform.position = new Vector3(3, 1, 20);
        Host.Frames(1);
        Assert.True(scene.turret.canSee);
        // The player ends the next frame against the barrel, so the ray starts inside it.
        scene.player.transform.position = new Vector3(1.5f, 1, 20);
        Host.Frames(1);
        // The stub's Raycast does not hit a collider that holds the ray origin, which is how sight
        // is lost though the player stands close.
        Assert.False(scene.turret.canSee);
        Assert.NotEqual(Vector3.zero, scene.turret.sightReference.transform.position);
    }

    /// <summary>
    /// Walks forward (1) or back (-1) until the turret's sight of the player changes.
    /// </summary>
    static void Walk(FpsScene scene, float direction)
    {
        bool saw = scene.turret.canSee;
        Input.SetAxis("Vertical", direction);
        Host.Until(() => scene.turret.canSee != saw);
        // Zeroing the axis stops the walk as soon as sight changes, so later frames start from
        // that spot.
        Input.SetAxis("Vertical", 0);
    }

    [Fact]
    public void ShardsShutTheTurretDownAndReturnWhenRecalled()
    {
        FpsScene scene = FpsScene.Build();
        scene.PlayGauntlet();
        Assert.False(scene.turret.operational);
        Assert.False(scene.turret.turretBody.gameObject.activeSelf);
        Assert.False(scene.turret.thisCollider.enabled);
        Assert.Equal(8, scene.gauntlet.ammoCount);
        Assert.Equal(8, scene.gauntlet.shardUIReference.childCount);
        Assert.Empty(scene.gauntlet.lostShards);
    }

    [Fact]
    public void FiredShardStopsAtWallAndFire2WithFullRingDoesNothing()
    {
        FpsScene scene = FpsScene.Build();
        Host.Frames(1);
        Host.Hold("Fire2", 20);
        Assert.False(scene.gauntlet.anim.GetBool("CallBack"));
        Assert.All(scene.shards, s => Assert.False(s.comeBack));

        // The screen centre maps to local (0, 0, 1) in ScreenPointToRay, since 400 / 800 × 2 − 1 =
        // 0, so the shot goes straight along the camera's facing.
        Input.mousePosition = new Vector3(Camera.width / 2, Camera.height / 2);
        Host.Hold("Fire1", 1);
        Host.Frames(30);
        Shard fired = scene.gauntlet.lostShards.Single().GetComponent<Shard>();
        Assert.Equal(Vector3.zero, fired.rb.velocity);
        // The shard rests at z 3, where it stopped at the wall, and the UI shows one icon fewer.
        Assert.Equal(3, fired.transform.position.z, 0);
        Assert.Equal(7, scene.gauntlet.shardUIReference.childCount);
    }

    [Fact]
    public void RecallWithEveryShardInHandKeepsTheRingTurning()
    {
        FpsScene scene = FpsScene.Build();
        scene.shards[7].transform.parent = null;
        Input.SetButton("Fire2", true);
        Host.Frames(15);
        float angle = scene.gauntlet.ammoHolder.transform.localEulerAngles.y;
        Host.Frames(1);
        Assert.NotEqual(angle, scene.gauntlet.ammoHolder.transform.localEulerAngles.y);
    }
}

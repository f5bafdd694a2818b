/*
 * Builds a first-person level and plays three scripted runs through it. The level has movement, a
 * look rig, keys and gem holders, a gate, a flag and Goal, a door switch, a turret behind a wall,
 * and a gauntlet with eight shards. Build wires each part to the player or to the pieces it works
 * with. It then registers five tag watches, so enemy shots and shards touch the player, wall,
 * turret or gauntlet once they come within reach. Play rebuilds the level before every run, and
 * each Show method prints only the state that its run changes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// J3 to J7: the first-person level. The player walks and looks, gathers keys for the gem
    /// holders and the gate, carries the flag, opens the doors, and fights a turret behind a wall
    /// with the gauntlet's shards.
    /// </summary>
    public class FpsScene
    {
        public FPSMove player;
        public FPSCamera rig;
        public Slider healthSlider;
        public KeyGathering gatherer;
        public KeyHolder keyHolder;
        /// <summary>
        /// The array sizes match the loops in Build: five keys, four gem holders and eight shards.
        /// </summary>
        public GameObject[] keys = new GameObject[5];
        public GemHolder[] gemHolders = new GemHolder[4];
        public Gate gate;
        public Flag flag;
        public GameObject goal;
        public GameObject winText;
        public GameObject switchObject;
        public GameObject doors;
        public Turret turret;
        public GameObject wall;
        public Gauntlet gauntlet;
        public Shard[] shards = new Shard[8];

        public static FpsScene Build()
        {
            Host.Reset();
            var scene = new FpsScene();
            GameObject playerObject = Host.Make("Player", null, new Vector3(0, 1, 0));
            playerObject.tag = "Player";
            FPSMove player = scene.player = playerObject.AddComponent<FPSMove>();
            player.controller = Host.Add<CharacterController>(playerObject);
            player.moveSpeed = 5;
            player.gravity = 0.01f;
            player.flagHand = Host.Make("Flag Hand", playerObject.transform, new Vector3(0.5f, 0, 0.5f)).transform;
            // The player and the scene hold the same Slider, so the printed slider value is
            // whatever the player's component leaves in it.
            player.healthSlider = scene.healthSlider = new GameObject("Health Slider").AddComponent<Slider>();

            FPSCamera rig = scene.rig = new GameObject("Camera Rig").AddComponent<FPSCamera>();
            rig.player = playerObject.transform;
            rig.tiltObj = Host.Make("Tilt", rig.transform, Vector3.zero).transform;
            // The camera sits on the tilt child, not on the rig itself. ShowWalk therefore reads
            // yaw from the rig and pitch from the tilt child's local x angle.
            rig.thisCamera = rig.tiltObj.gameObject.AddComponent<Camera>();
            rig.mouseSens = 2;
            rig.topLimit = 60;
            rig.bottomLimit = -60;

            // Keys and gems: the gatherer rides inside the player, the holder follows the player.
            GameObject gathererObject = Host.Make("Key Gatherer", playerObject.transform, Vector3.zero);
            // The gatherer is a 0.4 trigger at the player's centre and moves with the player as
            // its child.
            Host.Add<Collider>(gathererObject, 0.4f, true);
            scene.gatherer = gathererObject.AddComponent<KeyGathering>();
            scene.gatherer.radiusMod = 1.5f;
            scene.keyHolder = new GameObject("Key Holder").AddComponent<KeyHolder>();
            scene.keyHolder.followRef = playerObject.transform;
            scene.keyHolder.rotateAmount = 90;
            // The gatherer gets the key holder's GameObject, while each gem holder below gets its
            // transform.
            scene.gatherer.keyHolder = scene.keyHolder.gameObject;
            for (int i = 0; i < 5; i++)
            {
                // Keys lie in a row at z = -4 with x = -4 + 2i, that is -4, -2, 0, 2 and 4.
                scene.keys[i] = Host.Make("Key " + (i + 1), null, new Vector3(-4 + 2 * i, 1, -4));
                scene.keys[i].tag = "Key";
                Host.Add<Collider>(scene.keys[i], 0.5f, true);
            }
            scene.gate = Host.Make("Gate", null, new Vector3(0, 1, -12)).AddComponent<Gate>();
            scene.gate.gateObj = Host.Make("Gate Bars", scene.gate.transform, Vector3.zero);
            for (int i = 0; i < 4; i++)
            {
                // Holders lie at z = -8 with x = -6 + 4i, that is -6, -2, 2 and 6, between the
                // keys and the gate at z = -12.
                GameObject holderObject = Host.Make("Gem Holder " + (i + 1), null, new Vector3(-6 + 4 * i, 1, -8));
                Host.Add<Collider>(holderObject);
                GemHolder holder = scene.gemHolders[i] = holderObject.AddComponent<GemHolder>();
                // All four holders report to the same Gate, whose gemsGiven and gateOpen values
                // ShowKeys prints.
                holder.gateRef = scene.gate;
                holder.keyHolder = scene.keyHolder.transform;
                holder.pedestal = Host.Make("Pedestal", holderObject.transform, new Vector3(0, 1, 0)).transform;
                holder.rotationSpeed = 45;
            }

            // Flag, Goal, switch and doors.
            GameObject flagObject = Host.Make("Flag", null, new Vector3(1, 1, 2.5f));
            flagObject.tag = "Key";
            Host.Add<Collider>(flagObject, 0.5f, true);
            scene.flag = flagObject.AddComponent<Flag>();
            scene.flag.winText = scene.winText = new GameObject("Win Text");
            scene.winText.SetActive(false);
            scene.goal = Host.Make("Goal", null, new Vector3(2.5f, 1, 2));
            scene.goal.tag = "Goal";
            // The Goal at (2.5, 1, 2) has a radius 1 trigger. It sits 1.5 along x and 0.5 back
            // along z from the flag's start at (1, 1, 2.5).
            Host.Add<Collider>(scene.goal, 1, true);
            scene.switchObject = Host.Make("Switch", null, new Vector3(-5, 1, 2));
            Host.Add<Collider>(scene.switchObject);
            // The scene keeps the Doors object it hands to UnleashBoys, so the last step of
            // PlayWalkKeysFlag can print whether it is active.
            scene.switchObject.AddComponent<UnleashBoys>().doors = scene.doors = Host.Make("Doors", null, new Vector3(-8, 1, 2));

            // The turret, with the wall between it and the player's start.
            GameObject turretObject = Host.Make("Turret", null, new Vector3(0, 1, 20));
            // The turret stands 20 ahead along z with sightRange 20, and the wall is at z = 4.
            // PlayTurret walks forward from the start until canSee turns true.
            Turret turret = scene.turret = turretObject.AddComponent<Turret>();
            // thisCollider is the turret's own radius 1 trigger, which ShowShards reports as on or
            // off.
            turret.thisCollider = Host.Add<Collider>(turretObject, 1, true);
            turret.turretBody = Host.Make("Turret Body", turretObject.transform, Vector3.zero).transform;
            // The barrel end sits 1.2 along the body's local z, just outside the turret's radius 1
            // trigger.
            turret.barrelEnd = Host.Make("Barrel End", turret.turretBody, new Vector3(0, 0, 1.2f)).transform;
            turret.sightReference = new GameObject("Sight");
            turret.laser = turretObject.AddComponent<LineRenderer>();
            turret.laserWidth = 0.2f;
            turret.playerRef = playerObject;
            turret.sightRange = 20;
            turret.shotLimit = 0.5f;
            turret.shotForce = 50000;
            turret.operational = true;
            turret.health = 3;
            // The projectile is a template from EngineLoop.Prefab, tagged "Enemy Shot", with a
            // rigidbody and a 0.2 trigger. Objects carrying that tag are what the "Enemy Shot"
            // watches below look for.
            turret.projectile = EngineLoop.Prefab("Enemy Shot");
            turret.projectile.tag = "Enemy Shot";
            turret.projectile.AddComponent<Rigidbody>();
            Host.Add<Collider>(turret.projectile, 0.2f, true);
            scene.wall = Host.Make("Wall", null, new Vector3(0, 1, 4));
            // The wall's radius 1 trigger is the target of both the enemy-shot and shard watches.
            Host.Add<Collider>(scene.wall, 1, true);
            scene.wall.AddComponent<WallStopShards>();

            // The gauntlet rides below the player's eyes, its shards ringing it.
            GameObject gauntletObject = Host.Make("Gauntlet", playerObject.transform, new Vector3(0, -0.6f, 0));
            gauntletObject.tag = "Gauntlet";
            // The gauntlet's 1.8 trigger is the widest radius here. With a shard's 0.2, the "Shot"
            // watch on the gauntlet fires within 2.0 of its centre.
            Host.Add<Collider>(gauntletObject, 1.8f, true);
            Gauntlet gauntlet = scene.gauntlet = gauntletObject.AddComponent<Gauntlet>();
            gauntlet.ammoHolder = Host.Make("Ammo Holder", gauntletObject.transform, Vector3.zero);
            gauntlet.shotReady = Host.Make("Shot Ready", gauntletObject.transform, new Vector3(0, 0, 1)).transform;
            gauntlet.shardUIReference = new GameObject("Shard Icons").transform;
            gauntlet.shardUIPrefab = EngineLoop.Prefab("Shard Icon");
            gauntlet.callLimit = 0.2f;
            gauntlet.shotForce = 50000;
            gauntlet.cameraView = rig.thisCamera;
            gauntlet.anim = gauntletObject.AddComponent<Animator>();
            // Each shard starts at the ammo holder's centre and uses the gauntlet as its return
            // point with returnStep 50. Each also adds one icon under shardUIReference, so the
            // icon count starts at 8.
            for (int i = 0; i < 8; i++)
            {
                GameObject shardObject = Host.Make("Shard " + (i + 1), gauntlet.ammoHolder.transform, Vector3.zero);
                shardObject.tag = "Shot";
                Host.Add<Collider>(shardObject, 0.2f, true);
                Shard shard = scene.shards[i] = shardObject.AddComponent<Shard>();
                shard.rb = shardObject.AddComponent<Rigidbody>();
                shard.theGauntlet = gauntlet;
                shard.returnPoint = gauntletObject.transform;
                shard.returnStep = 50;
                Host.Make("Shard Icon", gauntlet.shardUIReference, Vector3.zero);
            }

            // The reaches follow from the radii above. An enemy shot touches the player within 0.7
            // and the wall within 1.2. A shard touches the turret within 1.2, the wall within 1.2
            // and the gauntlet within 2.0.
            Host.Watch("Enemy Shot", playerObject);
            Host.Watch("Enemy Shot", scene.wall);
            Host.Watch("Shot", turretObject);
            Host.Watch("Shot", scene.wall);
            Host.Watch("Shot", gauntletObject);
            return scene;
        }

        public void Play()
        {
            Host.Print("walk, keys, flag and doors", "");
            // Build calls Host.Reset, which clears earlier watches, contacts and afterFrame. Each
            // run therefore starts from the same fresh layout.
            Build().PlayWalkKeysFlag();
            Host.Print("the turret", "");
            Build().PlayTurret();
            Host.Print("the gauntlet", "");
            Build().PlayGauntlet();
        }

        public void PlayWalkKeysFlag()
        {
            Host.Frames(1);
            ShowWalk("first frame");
            // Host.Axis holds Vertical at 1 for 25 frames, then sets it back to 0. At the 50
            // frames per second implied by Until's 1500 frames in 30 s, that is half a second.
            Host.Axis("Vertical", 1, 25);
            ShowWalk("walk forward");
            Host.Axis("Mouse X", 9, 5);
            ShowWalk("Mouse X turns");
            Host.Axis("Mouse Y", 10, 10);
            ShowWalk("Mouse Y tilts past the limit");

            // This holder is touched before any key is gathered, so the step shows it with nothing
            // carried.
            EngineLoop.Touch(player.gameObject, gemHolders[0].gameObject);
            Host.Frames(1);
            ShowKeys("touch a gem holder with no key");
            // Each key is touched to the gatherer directly, not through a watch, in array order
            // from Key 1 to Key 5.
            foreach (GameObject key in keys)
            {
                EngineLoop.Touch(gatherer.gameObject, key);
            }
            Host.Frames(1);
            ShowKeys("gather five keys");
            Host.Frames(25);
            ShowKeys("the ring turns");
            // Ten frames follow each holder touch before ShowKeys reads filled, gemsGiven and the
            // gate state.
            for (int i = 0; i < 4; i++)
            {
                EngineLoop.Touch(player.gameObject, gemHolders[i].gameObject);
                Host.Frames(10);
                ShowKeys("fill gem holder " + (i + 1));
            }

            EngineLoop.Touch(player.gameObject, flag.gameObject);
            Host.Frames(1);
            Host.Print("pick up the flag", "flag at " + flag.transform.position + ", hand at " + player.flagHand.position);
            // No watch covers the Goal, so the flag's contact with it is sent by hand after ten
            // frames of walking.
            Host.Axis("Vertical", 1, 10);
            EngineLoop.Touch(flag.gameObject, goal);
            Host.Print("carry the flag into the Goal", "flag at " + flag.transform.position + "; win text " + (winText.activeSelf ? "shown" : "hidden"));
            EngineLoop.Touch(player.gameObject, switchObject);
            Host.Print("touch the switch", "doors " + (doors.activeSelf ? "shown" : "hidden"));
        }

        public void PlayTurret()
        {
            Host.Frames(1);
            ShowTurret("start behind the wall");
            // The axis is set directly because this walk lasts until the condition holds, not for
            // a fixed count. It is set back to 0 afterwards, as Host.Axis would do.
            Input.SetAxis("Vertical", 1);
            Host.Until(() => turret.canSee);
            Input.SetAxis("Vertical", 0);
            ShowTurret("walk out into sight");
            Host.Until(() => turret.currentShot != null);
            ShowTurret("the turret fires");
            // The shot is kept in a local, so the wait below follows this shot even if currentShot
            // moves on.
            GameObject dodged = turret.currentShot;
            // Horizontal at -1 for 15 frames sidesteps before the wait for the kept shot to stop.
            Host.Axis("Horizontal", -1, 15);
            Host.Until(() => dodged.GetComponent<Rigidbody>().velocity == Vector3.zero);
            ShowTurret("dodge: the shot reaches the wall");
            // The run stands still until health drops below 5, then runs one more frame before
            // printing.
            Host.Until(() => player.playerHealth < 5);
            Host.Frames(1);
            ShowTurret("stand: a shot reaches the player");
            Host.Axis("Horizontal", 1, 15);
            Input.SetAxis("Vertical", -1);
            Host.Until(() => !turret.canSee);
            // Ten more frames run with Vertical still at -1 after canSee turns false.
            Host.Frames(10);
            Input.SetAxis("Vertical", 0);
            ShowTurret("back behind the wall");
            Host.Frames(5);
            ShowTurret("the charge drains");
            // At 50 frames per second, 250 frames are the 5 s the label names.
            Host.Frames(250);
            ShowTurret("5 s later");
            Input.SetAxis("Vertical", 1);
            Host.Until(() => turret.canSee);
            Host.Frames(20);
            Input.SetAxis("Vertical", 0);
            // Until stops after 1500 frames even if health never reaches 0, so the final health
            // printed may be above 0.
            Host.Until(() => player.playerHealth <= 0);
            Host.Frames(1);
            ShowTurret("stand in sight until health 0");
        }

        public void PlayGauntlet()
        {
            Host.Frames(1);
            ShowShards("first frame");
            Host.Hold("Fire2", 20);
            ShowShards("Fire2 with eight shards in hand");
            // This places the mouse at screen centre using the static Camera.width and
            // Camera.height. It is the same point AimAt gives for a target straight ahead along z.
            Input.mousePosition = new Vector3(Camera.width / 2, Camera.height / 2);
            // Fire1 is held for one frame, then 30 frames pass. The wall at z = 4 is straight
            // ahead of the start.
            Host.Hold("Fire1", 1);
            Host.Frames(30);
            ShowShards("Fire1 at the wall");
            Host.Axis("Horizontal", -1, 20);
            Host.AimAt(rig.thisCamera, turret.transform.position);
            // There are three shots, each a one-frame hold followed by four frames, so they are
            // five frames apart.
            for (int i = 0; i < 3; i++)
            {
                Host.Hold("Fire1", 1);
                Host.Frames(4);
            }
            ShowShards("Fire1 three times at the turret");
            Host.Frames(60);
            ShowShards("the shards enter the turret");
            // Fire2 is held for 60 frames, then 140 more: 1.2 s and a further 2.8 s, 4 s in all.
            Host.Hold("Fire2", 60);
            ShowShards("hold Fire2");
            Host.Hold("Fire2", 140);
            ShowShards("hold Fire2 longer");
        }

        void ShowWalk(string step)
        {
            // Height is printed with four decimals rather than the two Host.F gives, so changes
            // smaller than 0.01 still show.
            Host.Print(step, "player at " + player.transform.position + " (height " + player.transform.position.y.ToString("0.0000") + ") yaw " + Host.F(player.transform.eulerAngles.y)
                + "; rig yaw " + Host.F(rig.transform.eulerAngles.y) + "; tilt " + Host.F(rig.tiltObj.localEulerAngles.x)
                + "; cursor " + Cursor.lockState + "; health slider " + Host.F(healthSlider.value));
        }

        void ShowKeys(string step)
        {
            Transform ring = keyHolder.transform;
            // Each carried key's bearing around the ring comes from Atan2(x, z) in degrees. Adding
            // 360 and taking % 360 maps it into 0 to 360; for example, an offset of (-1, 0, 0)
            // gives -90 and prints 270.
            string angles = string.Join(" ", Enumerable.Range(0, ring.childCount).Select(i =>
            {
                Vector3 d = ring.GetChild(i).position - ring.position;
                return Host.F((Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg + 360) % 360);
            }));
            // Holders print in array order, Gem Holder 1 first.
            string gems = string.Join(" ", gemHolders.Select(h => h.filled ? "filled" : "empty"));
            // The first gem's y angle is read from the first pedestal's first child, and prints
            // 0.00 while that pedestal holds nothing.
            Host.Print(step, "keys carried " + ring.childCount + " at angles [" + angles + "]; holders " + gems
                + "; gems given " + gate.gemsGiven + "; gate " + (gate.gateOpen ? "open" : "closed")
                + "; first gem turned " + Host.F(gemHolders[0].pedestal.childCount > 0 ? gemHolders[0].pedestal.GetChild(0).eulerAngles.y : 0));
        }

        void ShowTurret(string step)
        {
            // Lists the position of every object currently tagged "Enemy Shot".
            string shots = string.Join(" ", GameObject.FindGameObjectsWithTag("Enemy Shot").Select(s => s.transform.position.ToString()));
            Host.Print(step, "player at " + player.transform.position + " health " + player.playerHealth + " slider " + Host.F(healthSlider.value)
                + "; turret sees " + turret.canSee + " charge " + Host.F(turret.shotTimer) + " laser to " + turret.laser.GetPosition(1)
                + "; enemy shots [" + shots + "]; scene loaded " + Host.Scene());
        }

        void ShowShards(string step)
        {
            // Lists the positions of the shards the gauntlet holds in lostShards.
            string lost = string.Join(" ", gauntlet.lostShards.Select(s => s.transform.position.ToString()));
            // Ammo count, icon count and ring child count print side by side, so any gap between
            // them shows up.
            Host.Print(step, "ammo " + gauntlet.ammoCount + " icons " + gauntlet.shardUIReference.childCount + " ring " + gauntlet.ammoHolder.transform.childCount
                + " call back " + gauntlet.anim.GetBool("CallBack") + "; lost [" + lost + "]; turret health " + turret.health
                + " operational " + turret.operational + " body " + (turret.turretBody.gameObject.activeSelf ? "shown" : "hidden")
                + " collider " + (turret.thisCollider.enabled ? "on" : "off") + "; player health " + player.playerHealth);
        }
    }
}

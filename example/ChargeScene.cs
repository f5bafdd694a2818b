/*
 * Sets up a first-person player carrying a gun with three beams, and three enemies built by one
 * shared helper. It then scripts aiming, firing, drum turns and a final jump, printing enemy, gun
 * and player state after each step. Build mounts the gun under the player and points each enemy at
 * the player's transform. A Host.Watch on the "Enemy" tag turns an enemy's arrival within reach of
 * the player into a touch. Play relies on the fields Build fills, and Show picks the beam by the
 * selected barrel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace Example
{
    /// <summary>
    /// J8: the charge gun against a red, a green and a blue enemy; the green one starts out of sight
    /// range.
    /// </summary>
    public class ChargeScene
    {
        public ChargeFPSMove player;
        public ChargeGun gun;
        public RedEnemy red;
        public GreenEnemy green;
        public BlueEnemy blue;

        public static ChargeScene Build()
        {
            Host.Reset();
            var scene = new ChargeScene();
            GameObject playerObject = Host.Make("Player", null, new Vector3(0, 1, 0));
            playerObject.tag = "Player";
            ChargeFPSMove player = scene.player = playerObject.AddComponent<ChargeFPSMove>();
            // Host.Add accepts any Collider, so the CharacterController gets the default radius
            // 0.5 and stays a non-trigger. With an enemy's 0.5, an enemy touches the player once
            // their centres are within 1.0.
            player.controller = Host.Add<CharacterController>(playerObject);
            player.playerHealth = 2;
            player.moveSpeed = 5;
            player.jumpHeight = 5;
            player.gravity = 0.01f;

            GameObject gunObject = Host.Make("Charge Gun", playerObject.transform, Vector3.zero);
            ChargeGun gun = scene.gun = gunObject.AddComponent<ChargeGun>();
            gun.viewCamera = gunObject.AddComponent<Camera>();
            gun.barrelHolder = Host.Make("Barrel Holder", gunObject.transform, new Vector3(0.3f, -0.3f, 0.5f)).transform;
            gun.barrelEnd = Host.Make("Barrel End", gun.barrelHolder, new Vector3(0, 0, 0.5f)).transform;
            gun.rotateSmoothTime = 0.1f;
            // There are three beams, one for each barrel index from 0 to 2. Show reads
            // lineRays[barrelSelected], so barrelSelected has to stay inside that range.
            gun.lineRays = Enumerable.Range(0, 3).Select(i => Host.Make("Beam " + i, gun.barrelHolder, Vector3.zero).AddComponent<LineRenderer>()).ToArray();
            foreach (LineRenderer line in gun.lineRays)
            {
                // Every beam starts disabled, so Show prints "off" until a beam is switched on.
                line.enabled = false;
            }

            scene.red = Enemy<RedEnemy>("Red Enemy", new Vector3(0, 1, 6), 0, 1, 2, playerObject.transform);
            // Measured from the player at (0, 1, 0) against sightRange 10: red at (0, 1, 6) is 6
            // away and blue at (4, 1, 8) about 8.94. Green at (-20, 1, 20) is about 28.28 away,
            // the only one beyond that range.
            scene.green = Enemy<GreenEnemy>("Green Enemy", new Vector3(-20, 1, 20), 1, 1, 0.5f, playerObject.transform);
            scene.blue = Enemy<BlueEnemy>("Blue Enemy", new Vector3(4, 1, 8), 2, 0.5f, 3, playerObject.transform);
            // Contact is checked after every frame. Each enemy touches the player once on entering
            // reach, and again only after leaving and coming back.
            Host.Watch("Enemy", playerObject);
            return scene;
        }

        /// <summary>
        /// Builds one "Enemy"-tagged enemy of type T. It gets a default non-trigger collider, a
        /// NavMeshAgent at speed 1, sight range 10, statusTakeMod 1 and statusRemainLimit 0.5,
        /// shared by all three enemies. Only the name, position, barrelCode, statusStart and
        /// statusEnd differ per call.
        /// </summary>
        static T Enemy<T>(string name, Vector3 position, int barrelCode, float statusStart, float statusEnd, Transform playerRef) where T : ColorEnemy
        {
            GameObject enemyObject = Host.Make(name, null, position);
            enemyObject.tag = "Enemy";
            Host.Add<Collider>(enemyObject);
            T enemy = enemyObject.AddComponent<T>();
            enemy.thisAgent = enemyObject.AddComponent<NavMeshAgent>();
            enemy.thisAgent.speed = 1;
            enemy.playerRef = playerRef;
            enemy.sightRange = 10;
            enemy.barrelCode = barrelCode;
            enemy.statusStart = statusStart;
            enemy.statusEnd = statusEnd;
            enemy.statusTakeMod = 1;
            enemy.statusRemainLimit = 0.5f;
            return enemy;
        }

        public void Play()
        {
            Host.Frames(25);
            Show("enemies in range head for the player");
            Host.AimAt(gun.viewCamera, red.transform.position);
            Host.Hold("Fire1", 50);
            Show("hold Fire1 on red with barrel 0");
            Host.Frames(1);
            Show("release");
            Host.Frames(20);
            Show("the status holds");
            Host.Frames(30);
            Show("then decays");
            for (int i = 0; i < 3; i++)
            {
                Host.Press(KeyCode.E);
                Show("E");
            }
            Host.Press(KeyCode.Q);
            Show("Q");
            Host.Press(KeyCode.E);
            Host.Frames(30);
            Show("E, the drum settles");
            Host.AimAt(gun.viewCamera, blue.transform.position);
            Host.Hold("Fire1", 25);
            Show("Fire1 on blue with barrel 0");
            Host.Press(KeyCode.Q);
            // AimAt reads the camera's current position, so the mouse is placed again before the
            // second hold instead of reusing the earlier aim.
            Host.AimAt(gun.viewCamera, blue.transform.position);
            Host.Hold("Fire1", 25);
            Show("Q, Fire1 on blue with barrel 2");
            // Until gives up after 1500 frames (30 s) if health never reaches 0, so the printed
            // health can still be above 0.
            Host.Until(() => player.playerHealth <= 0);
            Host.Frames(1);
            Show("the enemies reach the player");
            Host.Press(KeyCode.Space);
            Host.Frames(10);
            Show("Space jumps");
        }

        void Show(string step)
        {
            // A null enemy prints "gone" instead of being read.
            string enemies = string.Join("; ", new ColorEnemy[] { red, green, blue }.Select(e => e == null ? "gone"
                : e.name + " at " + e.transform.position + " status " + Host.F(e.statusPercent) + " scale " + Host.F(e.transform.localScale.x) + " speed " + Host.F(e.thisAgent.speed)));
            LineRenderer beam = gun.lineRays[gun.barrelSelected];
            // The drum value is the barrel holder's local z angle. The beam's endpoints are
            // printed only while that barrel's beam is enabled.
            Host.Print(step, "barrel " + gun.barrelSelected + " drum " + Host.F(gun.barrelHolder.localEulerAngles.z) + " beam " + (beam.enabled ? "from " + beam.GetPosition(0) + " to " + beam.GetPosition(1) : "off")
                + "; " + enemies + "; player at " + player.transform.position + " health " + player.playerHealth + "; scene loaded " + Host.Scene());
        }
    }
}

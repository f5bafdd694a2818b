/*
 * Builds a camera carrying the portal player, its portal and bomb prefabs and two environment
 * sets, plus a ball set as its playerRef, three plain obstacles and a door with two locks tied to
 * the key. It then scripts clicks, frame waits and touches and prints the scene after each step.
 * Click sets the mouse position before holding a button for one frame, so anything that reads the
 * position sees the new x. Show lists portalPlayer.portals, and Play's touches on portals[0] rely
 * on the Fire1 clicks having placed portals first.
 */
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// J11 and J12: the falling ball, portals placed with Fire1, bombs dropped with Fire2, a block,
    /// a ledge, and a key that unlocks a door of two locks.
    /// </summary>
    public class PortalScene
    {
        public PortalPlayer portalPlayer;
        public BallMover ball;
        public GameObject block;
        public GameObject ledge;
        public GameObject key;
        public LockedDoor door;

        public static PortalScene Build()
        {
            Host.Reset();
            var scene = new PortalScene();
            GameObject cameraObject = Host.Make("Camera", null, new Vector3(0, 0, -10));
            PortalPlayer portalPlayer = scene.portalPlayer = cameraObject.AddComponent<PortalPlayer>();
            portalPlayer.viewCam = cameraObject.AddComponent<Camera>();
            // The spawn point sits 12 below the camera and 10 ahead of it. With the camera at z
            // -10, that puts it at z 0, the ball's plane.
            portalPlayer.spawnPoint = Host.Make("Spawn Point", cameraObject.transform, new Vector3(0, -12, 10)).transform;
            portalPlayer.spacer = 10;
            portalPlayer.portalPrefab = EngineLoop.Prefab("Portal");
            portalPlayer.portalPrefab.AddComponent<Collider2D>().isTrigger = true;
            Portal portal = portalPlayer.portalPrefab.AddComponent<Portal>();
            portal.anim = portalPlayer.portalPrefab.AddComponent<Animator>();
            portal.useRate = 0.5f;
            portal.useable = true;
            portalPlayer.bomb = EngineLoop.Prefab("Bomb");
            portalPlayer.bomb.tag = "Bomb";
            portalPlayer.bomb.AddComponent<Bomb>();
            portalPlayer.bomb.AddComponent<Rigidbody2D>();
            portalPlayer.bomb.AddComponent<Collider2D>();
            portalPlayer.envSets = new[] { EngineLoop.Prefab("Environment Set A"), EngineLoop.Prefab("Environment Set B") };

            GameObject ballObject = new GameObject("Ball");
            ballObject.AddComponent<Collider2D>();
            BallMover ball = scene.ball = ballObject.AddComponent<BallMover>();
            ball.rb = ballObject.AddComponent<Rigidbody2D>();
            ball.downForce = 5;
            ball.isStart = true;
            portalPlayer.playerRef = ballObject.transform;

            // The obstacles differ only in name and layer (4, 8 and 2). Each gets a non-trigger
            // Collider2D, so Touch sends them OnCollisionEnter2D unless the other object's
            // collider is a trigger.
            scene.block = Obstacle("Block", 4);
            scene.ledge = Obstacle("Ledge", 8);
            scene.key = Obstacle("Key", 2);
            scene.door = new GameObject("Locked Door").AddComponent<LockedDoor>();
            scene.door.locks = 2;
            scene.key.AddComponent<DoorKey>().door = scene.door;
            return scene;
        }

        static GameObject Obstacle(string name, int layer)
        {
            GameObject obstacle = new GameObject(name) { layer = layer };
            obstacle.AddComponent<Collider2D>();
            return obstacle;
        }

        public void Play()
        {
            Host.Frames(1);
            Show("first frame: the push down");
            Host.Frames(100);
            Show("2 s of fall");
            // Three Fire1 clicks at x 200, 600 and 400, all at mid-screen height.
            foreach (float x in new[] { 200f, 600f, 400f })
            {
                Click("Fire1", x);
                Show("Fire1 at x " + x);
            }
            EngineLoop.Touch(ball.gameObject, portalPlayer.portals[0].gameObject);
            Show("the ball enters the older portal");
            // A second touch with no frame in between, so it comes well inside useRate 0.5.
            EngineLoop.Touch(ball.gameObject, portalPlayer.portals[0].gameObject);
            Show("enters it again at once");
            // 30 frames are 0.6 s at deltaTime 0.02, longer than the portal's useRate of 0.5.
            Host.Frames(30);
            EngineLoop.Touch(ball.gameObject, portalPlayer.portals[0].gameObject);
            Show("again after useRate");
            // The key is listed twice, once for each of the door's two locks.
            foreach (GameObject target in new[] { block, ledge, key, key })
            {
                Click("Fire2", 400);
                Show("Fire2 drops a bomb");
                // Takes the first Bomb-tagged object found, so the Fire2 click just before must
                // have made a bomb.
                EngineLoop.Touch(GameObject.FindGameObjectsWithTag("Bomb")[0], target);
                Host.Frames(2);
                Show("the bomb meets the " + target.name);
            }
            EngineLoop.Touch(ball.gameObject, ledge);
            Show("the ball touches the ledge");
        }

        static void Click(string button, float x)
        {
            // Camera.height / 2 keeps every click at mid-screen height, so only x varies between
            // clicks.
            Input.mousePosition = new Vector3(x, Camera.height / 2);
            Host.Hold(button, 1);
            Host.Frames(1);
        }

        void Show(string step)
        {
            // A portal prints unlinked while exitPortal is null, and resting while useable is
            // false.
            string portals = string.Join(" ", portalPlayer.portals.Select(p => p.transform.position + (p.exitPortal == null ? " unlinked" : " to " + p.exitPortal.transform.position) + (p.useable ? " ready" : " resting")));
            string bombs = string.Join(" ", GameObject.FindGameObjectsWithTag("Bomb").Select(b => b.transform.position.ToString()));
            // Environment sets are counted among Untagged objects by name prefix. The block, ledge
            // and door print gone once their fields compare equal to null.
            Host.Print(step, "ball at " + ball.transform.position + " velocity " + ball.rb.velocity + "; camera y " + Host.F(portalPlayer.transform.position.y)
                + "; environment sets " + GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name.StartsWith("Environment")) + "; portals [" + portals + "]; bombs [" + bombs
                + "]; block " + (block == null ? "gone" : "there") + ", ledge " + (ledge == null ? "gone" : "there") + ", door " + (door == null ? "gone" : door.locks + " locks")
                + "; scene loaded " + Host.Scene());
        }
    }
}

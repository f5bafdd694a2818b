/*
 * Builds a rolling-ball setup, scripts a run through it and prints the camera and ball state after
 * each step. Build resets the host, points the camera at the ball's transform, and gives the ball
 * its rigidbody, the camera's transform, its parent and a hidden win text. Play feeds mouse axes,
 * movement axes and Space presses, and sends the ground and Goal contacts by hand. Show reads the
 * fields Build stored, so Build must run before Play.
 */
using UnityEngine;

namespace Example
{
    /// <summary>
    /// J2: the rolling ball under its parent, a camera trailing it, ground on layer 8 and a Goal.
    /// </summary>
    public class BallScene
    {
        public BallControl ball;
        public CameraControl cameraControl;
        public GameObject ground;
        public GameObject goal;
        public GameObject winText;

        public static BallScene Build()
        {
            Host.Reset();
            var scene = new BallScene();
            var parent = new GameObject("Ball Parent");
            // Host.Make sets the local position, so the ball stays 0.5 above wherever its parent
            // is placed.
            GameObject ballObject = Host.Make("Ball", parent.transform, new Vector3(0, 0.5f, 0));
            Host.Add<Collider>(ballObject);

            var cameraObject = new GameObject("Camera");
            cameraObject.AddComponent<Camera>();
            CameraControl cam = scene.cameraControl = cameraObject.AddComponent<CameraControl>();
            cam.lockCursor = true;
            cam.cameraClamps = new Vector2(-20, 60);
            cam.mouseSens = 3;
            cam.rotationSmoothTime = 0.05f;
            cam.cameraTarget = ballObject.transform;
            cam.distanceBase = 6;

            BallControl ball = scene.ball = ballObject.AddComponent<BallControl>();
            ball.rb = ballObject.AddComponent<Rigidbody>();
            ball.topSpeed = 10;
            ball.jumpForce = 500;
            ball.turnSmoothTime = 0.1f;
            ball.speedSmoothTime = 0.2f;
            ball.cameraReference = cameraObject.transform;
            ball.parentObj = parent.transform;
            ball.winText = scene.winText = new GameObject("Win Text");
            // The win text starts inactive, so Show prints "hidden" until something switches it
            // on.
            scene.winText.SetActive(false);

            scene.ground = Host.Make("Ground", null, new Vector3(0, -0.5f, 0));
            scene.ground.layer = 8;
            Host.Add<Collider>(scene.ground);
            scene.goal = Host.Make("Goal", null, new Vector3(10, 0.5f, 0));
            scene.goal.tag = "Goal";
            // The Goal gets a trigger collider of radius 1, twice the ball's default 0.5.
            Host.Add<Collider>(scene.goal, 1, true);
            return scene;
        }

        public void Play()
        {
            Host.Frames(1);
            Show("first frame");
            Host.Axis("Mouse X", 6, 5);
            Host.Frames(10);
            Show("Mouse X turns the camera");
            Host.Axis("Mouse Y", -10, 5);
            Show("Mouse Y past the pitch clamp");
            Host.Axis("Vertical", 1, 25);
            Show("hold Vertical");
            Host.Axis("Horizontal", 1, 25);
            Show("hold Horizontal");
            Host.Press(KeyCode.Space);
            // No ground contact has been reported yet at this point. This scene registers no
            // Host.Watch, so contacts arrive only through the explicit Touch calls below.
            Show("Space before touching ground");
            EngineLoop.Touch(ball.gameObject, ground);
            Host.Press(KeyCode.Space);
            Show("touch the ground, Space");
            Host.Press(KeyCode.Space);
            Show("Space again");
            EngineLoop.Touch(ball.gameObject, goal);
            Show("enter the Goal");
        }

        void Show(string step)
        {
            // Angles go through Host.F, which prints two decimals in invariant culture, so the
            // output is the same on any locale.
            Host.Print(step, "camera yaw " + Host.F(cameraControl.cameraYaw) + " pitch " + Host.F(cameraControl.cameraPitch)
                + " at " + cameraControl.transform.position + "; ball at " + ball.transform.position + " velocity " + ball.rb.velocity
                + "; jumpAble " + ball.jumpAble + "; win text " + (winText.activeSelf ? "shown" : "hidden"));
        }
    }
}

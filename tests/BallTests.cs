/*
 * Builds the ball scene and drives it through the host frame by frame: mouse input turns the
 * camera, vertical input rolls the ball along the camera's facing, a jump needs ground contact
 * first, touching the goal shows the win text, and the camera pitch stays clamped.
 */
using Example;
using UnityEngine;
using Xunit;

public class BallTests
{
    [Fact]
    public void CameraTurnsBallRollsFromCameraJumpsAfterGroundAndWins()
    {
        BallScene scene = BallScene.Build();
        Host.Frames(1);
        Host.Axis("Mouse X", 6, 5);
        Host.Frames(10);
        Assert.Equal(90, scene.cameraControl.cameraYaw, 2);

        // The camera faces +x, so Vertical pushes the ball along +x.
        Host.Axis("Vertical", 1, 25);
        Assert.True(scene.ball.rb.velocity.x > 2 && System.Math.Abs(scene.ball.rb.velocity.z) < 0.5f);

        EngineLoop.Touch(scene.ball.gameObject, scene.ground);
        Host.Press(KeyCode.Space);
        Host.Press(KeyCode.Space);
        Assert.Equal(10, scene.ball.rb.velocity.y, 2);

        EngineLoop.Touch(scene.ball.gameObject, scene.goal);
        Assert.True(scene.winText.activeSelf);
    }

    [Fact]
    public void NoJumpBeforeGroundAndPitchStaysClamped()
    {
        BallScene scene = BallScene.Build();
        Host.Press(KeyCode.Space);
        Assert.Equal(0, scene.ball.rb.velocity.y);

        // Pitch is held between -20 and 60: pushing far past either end lands exactly on that
        // limit.
        Host.Axis("Mouse Y", -10, 5);
        Assert.Equal(60, scene.cameraControl.cameraPitch);
        Host.Axis("Mouse Y", 10, 10);
        Assert.Equal(-20, scene.cameraControl.cameraPitch);
    }
}

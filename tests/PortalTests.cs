/*
 * Tests a falling ball that the camera follows, portals made with left clicks and bombs made with
 * right clicks. Click places the mouse at a given x at half the screen height, holds the button
 * for one frame and advances a frame, so every click has taken effect before the next assertion.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PortalTests
{
    static void Click(string button, float x)
    {
        Input.mousePosition = new Vector3(x, Camera.height / 2);
        Host.Hold(button, 1);
        Host.Frames(1);
    }

    [Fact]
    public void BallFallsCameraFollowsAndPortalsPairAndRest()
    {
        PortalScene scene = PortalScene.Build();
        Host.Frames(101);
        Assert.Equal(-5, scene.ball.rb.velocity.y);
        Assert.Equal(scene.ball.transform.position.y, scene.portalPlayer.transform.position.y);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name.StartsWith("Environment"));

        Click("Fire1", 200);
        Assert.Single(scene.portalPlayer.portals);
        Assert.True(scene.portalPlayer.portals[0].exitPortal == null);
        Click("Fire1", 600);
        Portal first = scene.portalPlayer.portals[0];
        // A third portal destroys the oldest one and links the remaining pair, so at most two
        // portals exist.
        Click("Fire1", 400);
        Assert.True(first == null);
        Portal older = scene.portalPlayer.portals[0];
        Portal newer = scene.portalPlayer.portals[1];
        Assert.Same(newer, older.exitPortal);

        EngineLoop.Touch(scene.ball.gameObject, older.gameObject);
        Assert.Equal(newer.transform.position, scene.ball.transform.position);
        // Touching the exit one frame later must not send the ball back. After 30 frames the same
        // touch does.
        Host.Frames(1);
        EngineLoop.Touch(scene.ball.gameObject, newer.gameObject);
        Assert.NotEqual(older.transform.position, scene.ball.transform.position);
        Host.Frames(30);
        EngineLoop.Touch(scene.ball.gameObject, newer.gameObject);
        Assert.Equal(older.transform.position, scene.ball.transform.position);
    }

    [Fact]
    public void BombsClearBlocksVanishOnLedgesAndUnlockTheDoor()
    {
        PortalScene scene = PortalScene.Build();
        Host.Frames(1);
        // The key is bombed twice, and door != null is checked before the fourth bomb as well, so
        // one key hit is not enough to open the door.
        foreach (GameObject target in new[] { scene.block, scene.ledge, scene.key, scene.key })
        {
            Assert.True(scene.door != null);
            Click("Fire2", 400);
            GameObject bomb = GameObject.FindGameObjectsWithTag("Bomb")[0];
            // The bomb appears between 0.89 and 1.01 units below the ball.
            Assert.InRange(scene.ball.transform.position.y - bomb.transform.position.y, 0.89f, 1.01f);
            EngineLoop.Touch(bomb, target);
            Host.Frames(2);
            Assert.True(bomb == null);
        }
        Assert.True(scene.block == null);
        // Bombs destroy the block but not the ledge, and touching the ledge then loads scene 5.
        Assert.True(scene.ledge != null);
        Assert.True(scene.door == null);

        EngineLoop.Touch(scene.ball.gameObject, scene.ledge);
        Assert.Equal(5, SceneManager.loadedIndex);
    }
}

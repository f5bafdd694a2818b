using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps one scene at a time, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void MenuFreesCursorSwitchesPanelsAndLoadsScenes()
    {
        MenuScene scene = MenuScene.Build();
        Host.Frames(1);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);

        scene.menu.SwitchPanel(1);
        scene.menu.SwitchPanel(1);
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(scene.panels, p => p.activeSelf));

        scene.menu.LoadScene(2);
        Assert.Equal(2, SceneManager.loadedIndex);
        Host.Press(KeyCode.Escape);
        Assert.Equal(0, SceneManager.loadedIndex);
    }
}

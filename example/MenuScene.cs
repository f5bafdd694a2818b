/*
 * Builds a menu of three panels, with only panel 0 shown, plus an Escape handler object. It then
 * switches panels, presses Escape and loads scene 2. After each step it prints the active panels,
 * the cursor lock state and the loaded scene index.
 */
using System.Linq;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// J1: a menu with three panels, and Escape back to scene 0.
    /// </summary>
    public class MenuScene
    {
        public MainMenuButton menu;
        public GameObject[] panels = new GameObject[3];

        public static MenuScene Build()
        {
            Host.Reset();
            // The FPS game may have locked the cursor before the menu loads.
            Cursor.lockState = CursorLockMode.Locked;
            var scene = new MenuScene();
            var canvas = new GameObject("Main Menu");
            scene.menu = canvas.AddComponent<MainMenuButton>();
            for (int i = 0; i < 3; i++)
            {
                scene.panels[i] = Host.Make("Panel " + i, canvas.transform, Vector3.zero);
                // The i == 0 test leaves panel 0 as the only active panel at start.
                scene.panels[i].SetActive(i == 0);
            }
            scene.menu.panels = scene.panels;
            new GameObject("Escape").AddComponent<EscapeScene>();
            return scene;
        }

        public void Play()
        {
            Host.Frames(1);
            Show("first frame");
            menu.SwitchPanel(1);
            Show("choose panel 1");
            // Choosing the same panel twice shows what a repeated choice does to the active set.
            menu.SwitchPanel(1);
            Show("choose panel 1 again");
            menu.SwitchPanel(2);
            Show("choose panel 2");
            // Press holds Escape down for one frame and up for the next, so two frames run before
            // Show.
            Host.Press(KeyCode.Escape);
            Show("press Escape");
            menu.LoadScene(2);
            Show("load scene 2");
        }

        void Show(string step)
        {
            string shown = string.Join(", ", panels.Where(p => p.activeSelf).Select(p => p.name));
            Host.Print(step, "panels shown: " + shown + "; cursor: " + Cursor.lockState + "; scene loaded: " + Host.Scene());
        }
    }
}

/*
 * Builds a scroll view whose content transform receives a new line on each Return. It then presses
 * Return three times, printing every line's number text and the scroll position. Build gives the
 * GuessNumber component the scroll view, the content transform and a "Number Line" prefab with a
 * text child.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// J13: the number screen, a scroll view that gets a line with a random number on each Return.
    /// </summary>
    public class GuessScene
    {
        public GuessNumber guess;
        public Transform content;
        public ScrollRect screen;

        public static GuessScene Build()
        {
            Host.Reset();
            var scene = new GuessScene();
            GameObject screenObject = new GameObject("Computer Screen");
            scene.screen = screenObject.AddComponent<ScrollRect>();
            scene.screen.verticalNormalizedPosition = 0.3f;
            scene.content = Host.Make("Content", screenObject.transform, Vector3.zero).transform;
            scene.guess = screenObject.AddComponent<GuessNumber>();
            scene.guess.computerScreen = scene.screen;
            scene.guess.scrollRef = scene.content;
            scene.guess.numberLine = EngineLoop.Prefab("Number Line");
            // Show reads GetChild(0) of each content line for its TextMeshProUGUI, so the text
            // must stay the prefab's first child.
            Host.Make("Text", scene.guess.numberLine.transform, Vector3.zero).AddComponent<TextMeshProUGUI>();
            return scene;
        }

        public void Play()
        {
            Host.Frames(1);
            Show("first frame");
            for (int i = 0; i < 3; i++)
            {
                // Resetting to 0.3 before each Return starts every press from the same scroll
                // position. The printed view position then reflects only what that press changed.
                screen.verticalNormalizedPosition = 0.3f;
                Host.Press(KeyCode.Return);
                Show("scroll down, Return");
            }
        }

        void Show(string step)
        {
            string numbers = string.Join(" ", Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetChild(0).GetComponent<TextMeshProUGUI>().text));
            Host.Print(step, "lines " + content.childCount + " [" + numbers + "]; view at " + Host.F(screen.verticalNormalizedPosition));
        }
    }
}

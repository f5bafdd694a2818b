using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// The host's part: builds objects, runs frames with scripted input, reports the contacts the
    /// engine would detect and prints what a player would see.
    /// </summary>
    public static class Host
    {
        static readonly List<(string tag, GameObject target)> watched = new List<(string, GameObject)>();
        static readonly HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        /// <summary>
        /// Runs after each frame: the scenes play their animation events here.
        /// </summary>
        public static Action afterFrame;

        public static void Reset()
        {
            EngineLoop.Reset(7);
            watched.Clear();
            touching.Clear();
            afterFrame = null;
        }

        public static GameObject Make(string name, Transform parent, Vector3 localPosition)
        {
            var go = new GameObject(name);
            go.transform.parent = parent;
            go.transform.localPosition = localPosition;
            return go;
        }

        public static T Add<T>(GameObject go, float radius = 0.5f, bool trigger = false) where T : Collider
        {
            T collider = go.AddComponent<T>();
            collider.radius = radius;
            collider.isTrigger = trigger;
            return collider;
        }

        /// <summary>
        /// From now on, each object with the tag that comes within reach of the target touches it.
        /// </summary>
        public static void Watch(string tag, GameObject target)
        {
            watched.Add((tag, target));
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Step();
                afterFrame?.Invoke();
                foreach ((string tag, GameObject target) in watched.ToArray())
                {
                    foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
                    {
                        if (!Near(go, target))
                        {
                            touching.Remove((go, target));
                        }
                        else if (touching.Add((go, target)))
                        {
                            EngineLoop.Touch(go, target);
                        }
                    }
                }
            }
        }

        static bool Near(GameObject a, GameObject b)
        {
            Collider ca = a.GetComponent<Collider>();
            Collider cb = b.GetComponent<Collider>();
            return b != null && b.activeInHierarchy && ca.enabled && cb.enabled
                && (a.transform.position - b.transform.position).magnitude <= ca.radius + cb.radius;
        }

        /// <summary>
        /// Plays frames until the condition holds, for at most 30 s of game time.
        /// </summary>
        public static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 1500 && !condition(); i++)
            {
                Frames(1);
            }
        }

        /// <summary>
        /// Holds a button for some frames, then lets it go.
        /// </summary>
        public static void Hold(string button, int frames)
        {
            Input.SetButton(button, true);
            Frames(frames);
            Input.SetButton(button, false);
        }

        /// <summary>
        /// A key down for one frame and up for the next.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.SetKey(key, true);
            Frames(1);
            Input.SetKey(key, false);
            Frames(1);
        }

        public static void Axis(string axis, float value, int frames)
        {
            Input.SetAxis(axis, value);
            Frames(frames);
            Input.SetAxis(axis, 0);
        }

        /// <summary>
        /// Moves the mouse over a world point, for a camera that looks along +z.
        /// </summary>
        public static void AimAt(Camera camera, Vector3 point)
        {
            Vector3 d = point - camera.transform.position;
            float tan = Mathf.Sin(camera.fieldOfView / 2 / Mathf.Rad2Deg) / Mathf.Cos(camera.fieldOfView / 2 / Mathf.Rad2Deg);
            Input.mousePosition = new Vector3(Camera.width / 2 * (1 + d.x / d.z / tan * Camera.height / Camera.width), Camera.height / 2 * (1 + d.y / d.z / tan));
        }

        public static string Scene()
        {
            return SceneManager.loadedIndex < 0 ? "none" : SceneManager.loadedIndex.ToString();
        }

        public static string F(float value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        public static void Print(string step, string seen)
        {
            Console.WriteLine("[" + step + "] " + seen);
        }
    }
}

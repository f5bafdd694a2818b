// Stand-in for the engine: the frame loop, time, input, cursor, log and scene loading. The host
// (example/, tests/) sets the input, runs frames and reports contacts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public enum KeyCode { Space, Q, E, Escape, Return }
    public enum CursorLockMode { None, Locked, Confined }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum ForceMode2D { Force, Impulse }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 0.02 here, so every frame lasts the same. In Unity it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Cursor
    {
        /// <summary>
        /// Both are plain fields here, and setting them locks or hides nothing. In Unity, setting
        /// lockState or visible acts on the system cursor.
        /// </summary>
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// The context argument is ignored here, whereas Unity uses it to point at that object in
        /// the editor.
        /// </summary>
        public static void Log(object message, Object context) => Console.WriteLine(message);
    }

    // Input as the host sets it each frame; Down and Up are true only in the frame the state
    // changed.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> heldBefore = new HashSet<string>();
        /// <summary>
        /// A field the host writes here. In Unity, mousePosition is read-only and comes from the
        /// real pointer.
        /// </summary>
        public static Vector3 mousePosition;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        /// <summary>
        /// Gives the same value as GetAxis here. In Unity, GetAxis may smooth keyboard input while
        /// GetAxisRaw never does.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => !held.Contains(buttonName) && heldBefore.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown("key " + key);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetButton(string buttonName, bool down)
        {
            held.Remove(buttonName);
            if (down)
            {
                held.Add(buttonName);
            }
        }
        public static void SetKey(KeyCode key, bool down) => SetButton("key " + key, down);

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }

        internal static void Clear()
        {
            axes.Clear();
            held.Clear();
            heldBefore.Clear();
            mousePosition = Vector3.zero;
        }
    }

    // The host's side of the stand-in: it clears the scene, runs frames and reports contacts.
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset(int seed)
        {
            objects.Clear();
            destroys.Clear();
            Input.Clear();
            Time.time = 0;
            SceneManagement.SceneManager.loadedIndex = -1;
            Random.InitState(seed);
        }

        // A prefab is an asset: it and its children are never run.
        public static GameObject Prefab(string name) => new GameObject(name) { isPrefab = true };

        // One frame: Start, FixedUpdate, rigidbody and agent moves, Update, LateUpdate, coroutines,
        // then the due Destroys. Objects made during the frame start in the next one.
        public static void Step()
        {
            var scene = objects.FindAll(Live);
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in scene)
            {
                behaviours.AddRange(go.components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c));
            }
            foreach (MonoBehaviour b in behaviours.FindAll(b => Runs(b) && !b.started))
            {
                b.started = true;
                Call(b, "Start", null, null);
            }
            CallAll(behaviours, "FixedUpdate");
            foreach (GameObject go in scene)
            {
                Move(go);
            }
            CallAll(behaviours, "Update");
            CallAll(behaviours, "LateUpdate");
            foreach (MonoBehaviour b in behaviours)
            {
                foreach (IEnumerator routine in b.coroutines.ToArray())
                {
                    if (Runs(b) && !routine.MoveNext())
                    {
                        b.coroutines.Remove(routine);
                    }
                }
            }
            foreach ((Object target, float due) in destroys.ToArray())
            {
                if (due <= Time.time + 0.0001f)
                {
                    destroys.Remove((target, due));
                    Kill(target);
                }
            }
            Time.time += Time.deltaTime;
            Input.EndFrame();
        }

        // Reports that two objects touched: OnTriggerEnter where either collider is a trigger, else
        // OnCollisionEnter (the 2D forms for 2D colliders), to every behaviour on both objects.
        public static void Touch(GameObject a, GameObject b)
        {
            if (Live(a) && Live(b))
            {
                Send(a, b);
                Send(b, a);
            }
        }

        static void Send(GameObject to, GameObject from)
        {
            Collider2D flat = from.GetComponent<Collider2D>();
            bool trigger = IsTrigger(from, flat is not null) || IsTrigger(to, flat is not null);
            string message = (trigger ? "OnTriggerEnter" : "OnCollisionEnter") + (flat is null ? "" : "2D");
            object argument = flat is null ? trigger ? from.GetComponent<Collider>() : new Collision(from)
                : trigger ? flat : new Collision2D(from);
            Type parameter = flat is null ? trigger ? typeof(Collider) : typeof(Collision)
                : trigger ? typeof(Collider2D) : typeof(Collision2D);
            foreach (Component c in to.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Call(b, message, argument, parameter);
                }
            }
        }

        static bool IsTrigger(GameObject go, bool flat) => flat ? go.GetComponent<Collider2D>()?.isTrigger ?? false : go.GetComponent<Collider>()?.isTrigger ?? false;

        internal static bool Live(GameObject go)
        {
            Transform root = go.transform;
            while (root.parent is not null)
            {
                root = root.parent;
            }
            return !go.destroyed && !root.gameObject.isPrefab && go.activeInHierarchy;
        }

        internal static void Destroy(Object obj, float t) => destroys.Add((obj, Time.time + t));
        static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && Live(b.gameObject);

        static void CallAll(List<MonoBehaviour> behaviours, string name)
        {
            foreach (MonoBehaviour b in behaviours)
            {
                if (Runs(b))
                {
                    Call(b, name, null, null);
                }
            }
        }

        static void Call(MonoBehaviour b, string name, object argument, Type parameter)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                Type[] parameters = parameter is null ? Type.EmptyTypes : new[] { parameter };
                for (Type t = type; method is null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                }
                methods[(type, name)] = method;
            }
            try
            {
                method?.Invoke(b, argument is null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, the error is logged and the frame goes on.
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        static void Move(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is Rigidbody body)
                {
                    go.transform.position += body.velocity * Time.fixedDeltaTime;
                }
                else if (c is Rigidbody2D flatBody)
                {
                    go.transform.position += (Vector3)flatBody.velocity * Time.fixedDeltaTime;
                }
                else if (c is NavMeshAgent agent && agent.enabled)
                {
                    agent.Move(Time.fixedDeltaTime);
                }
            }
        }

        static void Kill(Object obj)
        {
            // src/ only destroys game objects.
            if (obj is GameObject go && !go.destroyed)
            {
                go.transform.Attach(null);
                MarkDestroyed(go);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // There are no scene files: the index loaded last is kept for the host to read.
        public static int loadedIndex { get; internal set; } = -1;

        /// <summary>
        /// Only the index is recorded, and no object is destroyed or made. In Unity, loading a
        /// scene this way replaces the loaded scene and its objects.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => loadedIndex = sceneBuildIndex;
    }
}

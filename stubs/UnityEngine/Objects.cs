// Stand-in for the engine: objects, components and behaviours, written from what src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public override string ToString() => name;

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = a is null || a.destroyed;
            bool bGone = b is null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        // Copies the object with its children and components; references inside the copied
        // hierarchy point at the copies.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // src/ only copies game objects.
            GameObject source = original as GameObject;
            // Only a game object can be copied here: a component passed as the original leaves
            // source null and throws, where Unity copies the component's game object and returns
            // the copy's matching component.
            var map = new Dictionary<Object, Object>();
            source.CopyTree(map, parent, source.name + "(Clone)");
            foreach (Component from in map.Keys.OfType<Component>())
            {
                Component.CopyFields(from, (Component)map[from], map);
            }
            return (T)map[original];
        }

        public static void Destroy(Object obj) => EngineLoop.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => EngineLoop.Destroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        bool active = true;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Active objects with the tag, prefabs left out.
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.objects.FindAll(go => go.CompareTag(tag) && EngineLoop.Live(go)).ToArray();

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            // Public lists and arrays start empty, not null, as the engine's serializer leaves them.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) is null && f.FieldType.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.GetValue(c) is null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
            return c;
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map, Transform parent, string copyName)
        {
            var copy = new GameObject(copyName) { layer = layer, tag = tag, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            copy.transform.Attach(parent);
            foreach (Component c in components.FindAll(c => !(c is Transform)))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(map, copy.transform, child.gameObject.name);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Transform))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            if (value is IDictionary)
            {
                return Activator.CreateInstance(value.GetType(), value);
            }
            return value;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // Runs the routine to its first yield now; the frame loop resumes it once a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
            return new Coroutine();
        }
    }

    public sealed class Coroutine { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }
}

// Stand-in for the engine: animator, line renderer, navigation agent and UI parts, keeping only
// the values src/ sets for the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    // Keeps its bools only; the host plays the clips' events.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        public float startWidth;
        public float endWidth;
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }
}

namespace UnityEngine.AI
{
    // Moves straight toward its destination at its speed.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 target;
        bool hasDestination;

        public Vector3 destination
        {
            get => hasDestination ? target : transform.position;
            set
            {
                target = value;
                hasDestination = true;
            }
        }

        internal void Move(float dt)
        {
            Vector3 gap = target - transform.position;
            if (hasDestination)
            {
                transform.position = gap.magnitude <= speed * dt ? target : transform.position + gap.normalized * (speed * dt);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}

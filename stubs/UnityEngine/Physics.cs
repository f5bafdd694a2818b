// Stand-in for the engine: colliders, bodies, rays and cameras. Nothing detects contacts (the host
// reports them) and bodies only move by their velocity.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);

        // Each enabled collider on an active object is a sphere of its radius; the nearest hit
        // wins, and a collider holding the origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = default;
            bool found = false;
            foreach (GameObject go in EngineLoop.objects)
            {
                var collider = go.GetComponent<Collider>();
                Vector3 toCenter = go.transform.position - ray.origin;
                float r = collider?.radius ?? 0;
                float along = Vector3.Dot(toCenter, ray.direction);
                float miss = Vector3.Dot(toCenter, toCenter) - along * along;
                if (collider is null || !collider.enabled || !EngineLoop.Live(go) || toCenter.magnitude <= r || along < 0 || miss > r * r)
                {
                    continue;
                }
                float distance = along - MathF.Sqrt(r * r - miss);
                if (distance <= maxDistance)
                {
                    maxDistance = distance;
                    found = true;
                    hitInfo = new RaycastHit { collider = collider, point = ray.origin + ray.direction * distance };
                }
            }
            return found;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        // Set by the host, which knows where the floor is.
        public bool isGrounded;
        /// <summary>
        /// Moves by the whole motion with no collision in this stub and leaves isGrounded alone,
        /// where Unity's Move slides along colliders and sets isGrounded itself.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        internal Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    // Mass 1 and no gravity: forces only change the velocity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime : force;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = (Vector3)velocity + (mode == ForceMode2D.Force ? force * Time.fixedDeltaTime : force);
        public void AddRelativeForce(Vector2 force, ForceMode2D mode) => AddForce(transform.TransformDirection(force), mode);
    }

    // A screen of 800 x 600: perspective rays for ScreenPointToRay, an orthographic view for
    // ScreenToWorldPoint.
    public class Camera : Behaviour
    {
        public const float width = 800;
        public const float height = 600;
        public float fieldOfView = 60;
        public float orthographicSize = 5;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = MathF.Tan(fieldOfView / 2 / Mathf.Rad2Deg);
            var local = new Vector3((pos.x / width * 2 - 1) * tan * width / height, (pos.y / height * 2 - 1) * tan, 1);
            // The ray starts at the camera's position in this stub, where Unity starts it on the
            // near clip plane.
            return new Ray(transform.position, transform.TransformDirection(local));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x / width * 2 - 1) * orthographicSize * width / height, (position.y / height * 2 - 1) * orthographicSize, position.z);
            return transform.position + transform.TransformDirection(local);
        }
    }
}

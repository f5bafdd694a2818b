// Stand-in for the engine: a transform keeps its rotation as a quaternion and reaches the world
// through its parents' position, rotation and scale.
using System;
using System.Collections.Generic;
using Q = System.Numerics.Quaternion;
using N = System.Numerics.Vector3;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        public Vector3 localPosition;
        internal Q localRotation = Q.Identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the world position, rotation and scale; null detaches.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 worldPosition = position;
                Q worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                Attach(value);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = value is null ? new Vector3(1, 1, 1) : value.lossyScale;
                localScale = Scale(worldScale, new Vector3(1 / parentScale.x, 1 / parentScale.y, 1 / parentScale.z));
            }
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        /// <summary>
        /// Here rotation is internal and a System.Numerics quaternion, where Unity's Transform
        /// exposes a public UnityEngine.Quaternion.
        /// </summary>
        internal Q rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Q.Inverse(parentTransform.rotation) * value;
        }

        internal Vector3 lossyScale => parentTransform is null ? localScale : Scale(parentTransform.lossyScale, localScale);

        public Vector3 eulerAngles { get => ToEuler(rotation); set => rotation = FromEuler(value); }
        public Vector3 localEulerAngles { get => ToEuler(localRotation); set => localRotation = FromEuler(value); }

        public Vector3 up => Turn(rotation, Vector3.up);
        public Vector3 forward => Turn(rotation, Vector3.forward);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(xAngle, yAngle, zAngle, Space.Self);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Q turn = FromEuler(new Vector3(xAngle, yAngle, zAngle));
            if (relativeTo == Space.Self)
            {
                localRotation = Q.Normalize(localRotation * turn);
            }
            else
            {
                rotation = Q.Normalize(turn * rotation);
            }
        }

        public void LookAt(Transform target) => LookAt(target.position);

        // Points forward at the target with the world up kept up.
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = (worldPosition - position).normalized;
            if (d == Vector3.zero)
            {
                return;
            }
            rotation = FromEuler(new Vector3(-MathF.Asin(d.y) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0));
        }

        public Vector3 TransformDirection(Vector3 direction) => Turn(rotation, direction);

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + Turn(localRotation, Scale(point, localScale));
            return parentTransform is null ? p : parentTransform.TransformPoint(p);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform is null ? point : parentTransform.InverseTransformPoint(point);
            return Scale(Turn(Q.Inverse(localRotation), p - localPosition), new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z));
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        internal static Vector3 Turn(Q q, Vector3 v)
        {
            N r = N.Transform(new N(v.x, v.y, v.z), q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        // Euler angles in degrees, applied z, then x, then y.
        internal static Q FromEuler(Vector3 e)
        {
            float k = 1 / Mathf.Rad2Deg;
            return Q.CreateFromAxisAngle(N.UnitY, e.y * k) * Q.CreateFromAxisAngle(N.UnitX, e.x * k) * Q.CreateFromAxisAngle(N.UnitZ, e.z * k);
        }

        // Reads the angles back from the turned axes, each in 0..360.
        internal static Vector3 ToEuler(Q q)
        {
            Vector3 ax = Turn(q, new Vector3(1, 0, 0));
            Vector3 ay = Turn(q, Vector3.up);
            Vector3 az = Turn(q, Vector3.forward);
            float x = MathF.Asin(Mathf.Clamp(-az.y, -1, 1));
            float y, z;
            if (MathF.Abs(az.y) < 0.99999f)
            {
                y = MathF.Atan2(az.x, az.z);
                z = MathF.Atan2(ax.y, ay.y);
            }
            else
            {
                y = MathF.Atan2(-ax.z, ax.x);
                z = 0;
            }
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }

        static float Degrees(float radians)
        {
            float d = radians * Mathf.Rad2Deg % 360;
            return d < 0 ? d + 360 : d;
        }
    }
}

// Stand-in for the engine: vectors, Mathf and Random, written from what src/ calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            float vx = currentVelocity.x, vy = currentVelocity.y, vz = currentVelocity.z;
            var result = new Vector3(
                Mathf.SmoothDamp(current.x, target.x, ref vx, smoothTime),
                Mathf.SmoothDamp(current.y, target.y, ref vy, smoothTime),
                Mathf.SmoothDamp(current.z, target.z, ref vz, smoothTime));
            currentVelocity = new Vector3(vx, vy, vz);
            return result;
        }

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public float magnitude => MathF.Sqrt(x * x + y * y);

        public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static bool operator ==(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object other) => other is Vector2 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI;
        public const float PI = MathF.PI;
        public const float Infinity = float.PositiveInfinity;

        public static float Round(float f) => MathF.Round(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

        // A critically damped spring with omega = 2 / smoothTime, solved exactly over one frame,
        // so the target is reached in about smoothTime.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            // Unlike Unity's SmoothDamp, this has no maxSpeed limit and no check against
            // overshooting the target. It also uses the exact exponential where Unity uses a
            // polynomial approximation, so results differ slightly.
            float omega = 2f / MathF.Max(0.0001f, smoothTime);
            float dt = Time.deltaTime;
            float offset = current - target;
            float k = currentVelocity + omega * offset;
            float decay = MathF.Exp(-omega * dt);
            currentVelocity = (currentVelocity - omega * k * dt) * decay;
            return target + (offset + k * dt) * decay;
        }

        // SmoothDamp toward the target angle the shortest way round.
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float delta = ((target - current) % 360 + 540) % 360 - 180;
            return SmoothDamp(current, current + delta, ref currentVelocity, smoothTime);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Backed by System.Random, so a given seed yields a different sequence from the one
        /// Unity's Random gives for it.
        /// </summary>
        static System.Random generator = new System.Random(0);

        // The host seeds the generator so runs repeat.
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static float value => generator.Next(0, 16777217) / 16777216f;
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    }
}

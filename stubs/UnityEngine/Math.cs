// Stand-in for UnityEngine's Vector3, Quaternion, Mathf and Random; System.Numerics does the
// rotation arithmetic (its quaternion product and Unity's compose the same way).
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 right => new Vector3(1, 0, 0);
        internal static Vector3 up => new Vector3(0, 1, 0);

        public float sqrMagnitude => x * x + y * y + z * z;

        public Vector3 normalized
        {
            get
            {
                float length = (float)Math.Sqrt(sqrMagnitude);
                return length > 1e-5f ? this * (1f / length) : zero;
            }
        }

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a - b).sqrMagnitude);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = (float)Math.Sqrt(toTarget.sqrMagnitude);
            if (distance <= maxDistanceDelta || distance == 0) return target;
            return current + toTarget * (maxDistanceDelta / distance);
        }

        internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        internal static Vector3 Unscale(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

        internal N.Vector3 ToNumerics() => new N.Vector3(x, y, z);

        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        Quaternion(N.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }

        N.Quaternion ToNumerics() => new N.Quaternion(x, y, z, w);

        internal static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        /// <summary>Unity's order: z first, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            const float rad = (float)(Math.PI / 180);
            N.Quaternion qx = N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitX, x * rad);
            N.Quaternion qy = N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitY, y * rad);
            N.Quaternion qz = N.Quaternion.CreateFromAxisAngle(N.Vector3.UnitZ, z * rad);
            return new Quaternion(qy * qx * qz);
        }

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
                float ex = (float)Math.Asin(Math.Clamp(-f.y, -1f, 1f));
                float ey = (float)Math.Atan2(f.x, f.z);
                float ez = (float)Math.Atan2(r.y, u.y);
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(float radians)
        {
            float degrees = (float)(radians * 180 / Math.PI) % 360f;
            return degrees < 0 ? degrees + 360f : degrees;
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(N.Quaternion.Inverse(q.ToNumerics()));

        internal static Quaternion LookRotation(Vector3 forward)
        {
            N.Vector3 f = N.Vector3.Normalize(forward.ToNumerics());
            N.Vector3 r = N.Vector3.Cross(N.Vector3.UnitY, f);
            r = r.LengthSquared() < 1e-8f ? N.Vector3.UnitX : N.Vector3.Normalize(r);
            N.Vector3 u = N.Vector3.Cross(f, r);
            var m = new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1);
            return new Quaternion(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(m)));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.ToNumerics() * b.ToNumerics());

        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.ToNumerics(), q.ToNumerics()));
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);

        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float Sqrt(float f) => (float)Math.Sqrt(f);

        public static float Min(float a, float b) => Math.Min(a, b);

        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so max is never returned, unlike Unity's float Range, which
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1));
                    if (v.sqrMagnitude <= 1) return v;
                }
            }
        }
    }
}

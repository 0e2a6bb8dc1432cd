// A plain stand-in for the Unity engine, written for this project's scripts: not Unity's code.
// Vector and rotation math handed on to System.Numerics, with Unity's conventions: y is up,
// Euler angles apply z, then x, then y, and LookRotation turns +z toward the direction.
using System;
using Num = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal Num.Vector3 Sys => new Num.Vector3(x, y, z);

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 down => new Vector3(0f, -1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public float magnitude => Sys.Length();
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.Sys + b.Sys);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.Sys - b.Sys);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.Sys);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.Sys * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.Sys * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.Sys / d);
        // Unity's == is approximate.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).Sys.LengthSquared() < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => Sys.GetHashCode();
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        internal Quaternion(Num.Quaternion q) { x = q.X; y = q.Y; z = q.Z; w = q.W; }
        Num.Quaternion Sys => new Num.Quaternion(x, y, z, w);
        const float Deg = MathF.PI / 180f;

        public static Quaternion identity => new Quaternion(Num.Quaternion.Identity);
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
        internal static Quaternion Inverse(Quaternion q) => new Quaternion(Num.Quaternion.Inverse(q.Sys));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(Num.Quaternion.Slerp(a.Sys, b.Sys, Math.Clamp(t, 0f, 1f)));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(Num.Quaternion.Lerp(a.Sys, b.Sys, Math.Clamp(t, 0f, 1f)));
        // With y up there is no roll: the yaw and pitch that point +z along the direction.
        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(MathF.Asin(-forward.normalized.y) / Deg, MathF.Atan2(forward.x, forward.z) / Deg, 0f);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Sys * b.Sys);
        public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(Num.Vector3.Transform(v.Sys, q.Sys));

        // Read back in [0, 360), from where the rotation takes the axes.
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * new Vector3(1f, 0f, 0f), u = this * Vector3.up;
                float pitch = MathF.Asin(Math.Clamp(-f.y, -1f, 1f)), yaw, roll = 0f;
                if (MathF.Abs(f.y) < 0.9999f)
                {
                    yaw = MathF.Atan2(f.x, f.z);
                    roll = MathF.Atan2(r.y, u.y);
                }
                else yaw = MathF.Atan2(-r.z, r.x);
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
        }
        static float Degrees(float radians)
        {
            float d = radians / Deg % 360f;
            if (d < 0f) d += 360f;
            return d >= 360f ? 0f : d;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => MathF.Abs(f);
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360f + 360f) % 360f;
            if (delta > 180f) delta -= 360f;
            return a + delta * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        /// <summary>
        /// A seed gives a repeatable sequence from System.Random, not the numbers Unity's generator
        /// gives for that seed.
        /// </summary>
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int min, int max) => max > min ? generator.Next(min, max) : min;
        /// <summary>
        /// NextDouble stays below 1, so max itself never comes back here, while Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
        public static float RandomRange(float min, float max) => Range(min, max);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class ColorUsageAttribute : Attribute
    {
        /// <summary>
        /// Both arguments are dropped here; Unity's attribute keeps them as showAlpha and hdr.
        /// </summary>
        public ColorUsageAttribute(bool showAlpha, bool hdr) { }
    }
}

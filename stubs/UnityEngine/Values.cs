// Plain stand-in for the Unity engine: vectors, colour, Mathf, and the Time, Input, Screen and Debug
// statics as the scripts and the host use them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Time
    {
        internal static int frame;
        public static float time => frame * Engine.step;
    }

    public static class Input
    {
        /// <summary>The keys that the host holds down.</summary>
        public static readonly HashSet<string> held = new HashSet<string>();
        public static bool GetKey(string name) => held.Contains(name);
        /// <summary>
        /// Unlike Unity, which smooths keyboard axes over time and also reads a and d, this gives
        /// -1, 0 or 1 at once from arrows alone, and any other axis name reads up and down rather
        /// than failing.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? Axis("right", "left") : Axis("up", "down");
        static float Axis(string plus, string minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    public static class Screen
    {
        public static int width, height;
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

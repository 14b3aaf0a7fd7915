// Stand-in for the Unity engine, which can't run here: values, maths, time, logging and assets.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        /// <summary>
        /// Only an exactly zero length gives zero here; Unity also returns zero for very short
        /// vectors.
        /// </summary>
        public Vector3 normalized { get { return magnitude > 0 ? this / magnitude : zero; } }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        internal static Vector3 Inverse(Vector3 v) { return new Vector3(1 / v.x, 1 / v.y, 1 / v.z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    }

    /// <summary>
    /// A rotation about z only, in degrees.
    /// </summary>
    public struct Quaternion
    {
        internal float angle;

        internal Quaternion(float angle) { this.angle = angle; }

        public static Quaternion identity { get { return new Quaternion(0); } }

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            double radians = rotation.angle * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// NextDouble never returns 1, so this lies in [0, 1), whereas Unity's Random.value can
        /// return 1.
        /// </summary>
        public static float value { get { return (float)generator.NextDouble(); } }

        /// <summary>
        /// Seeds System.Random, so a seed gives a different sequence from Unity's generator and
        /// seeded outcomes here need not match the engine.
        /// </summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.json beside the program into a new T by field name; null when the
        /// file is missing.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), new JsonSerializerOptions { IncludeFields = true }) : null;
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>
    /// Linear between the keys, clamped outside them.
    /// </summary>
    public class AnimationCurve
    {
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public Keyframe[] keys { get; set; }

        public float Evaluate(float time)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    return i == 0 ? keys[0].value
                        : Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Unity's built-in layers, then the project's user layers from 8.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player1", "Player2", "Player3", "Player4" };

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }
}

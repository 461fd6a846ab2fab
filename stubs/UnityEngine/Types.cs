// Stand-in for the Unity engine: values, input, time, logging and the components the game reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's value types, input, time and the component fields the game sets.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class SerializeFieldAttribute : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow
    }

    public static class Input
    {
        // The keys that the host holds down.
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => heldKeys.Contains(key);

        /// <summary>
        /// Returns -1, 0 or 1 at once, without Unity's smoothing, and any name other than
        /// Horizontal reads the vertical arrows.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.LeftArrow, KeyCode.RightArrow)
            : Axis(KeyCode.DownArrow, KeyCode.UpArrow);

        static float Axis(KeyCode negative, KeyCode positive) => (GetKey(positive) ? 1f : 0f) - (GetKey(negative) ? 1f : 0f);
    }

    public class ParticleSystem : Component
    {
        public MainModule main { get; } = new MainModule();

        public class MainModule
        {
            public float startSpeed;
            public float startSize;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public RectTransform rectTransform { get; } = new RectTransform();
    }
}

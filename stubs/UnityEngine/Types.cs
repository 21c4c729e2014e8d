// Stand-in for the Unity engine's value types and static services (Vector2/3, Quaternion, Color, Mathf,
// Random, Time, Application, Input): only the members the game's scripts call.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public static class Mathf
    {
        public static float Sin(float f) { return (float)Math.Sin(f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
    }

    /// <summary>An xorshift generator whose whole state is a value, so it can be saved and put back.</summary>
    public static class Random
    {
        public struct State { internal uint x, y, z, w; }

        public static State state { get; set; } = Seeded(Environment.TickCount);

        public static void InitState(int seed) { state = Seeded(seed); }

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : min + (int)(Next() % (uint)(max - min)); }

        public static float Range(float min, float max) { return min + (Next() >> 8) / 16777216f * (max - min); }

        private static State Seeded(int seed)
        {
            uint s = (uint)seed;
            uint Mix() { s += 0x9E3779B9; uint v = (s ^ (s >> 16)) * 0x85EBCA6B; return (v ^ (v >> 13)) | 1; }
            return new State { x = Mix(), y = Mix(), z = Mix(), w = Mix() };
        }

        private static uint Next()
        {
            State s = state;
            uint t = s.x ^ (s.x << 11);
            s.x = s.y; s.y = s.z; s.z = s.w;
            s.w ^= (s.w >> 19) ^ t ^ (t >> 8);
            state = s;
            return s.w;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>Set by Quit: the example ends its loop on it.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>Settable here (a stand-in call) so a test can play on another platform.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Where PlayerPrefs keeps its file; settable here (a stand-in call).</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer");

        public static void Quit() { quitRequested = true; }
    }

    public static class Input
    {
        /// <summary>The connected pads and whether the screen takes touches: set by a stand-in call.</summary>
        public static string[] joystickNames = new string[0];
        public static bool touchSupported { get; set; }

        public static string[] GetJoystickNames() { return joystickNames; }
    }
}

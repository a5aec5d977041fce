// Stand-in for the Unity engine's static services (Debug, PlayerPrefs, Time, Screen, Application,
// Input, Camera, Canvas, RectTransformUtility, Resources), its yield instructions and its
// attributes, written from the calls the scripts in src/ make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in memory; Save writes them to a file beside the running program, read back at the next start.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, string> values = Load();

        static Dictionary<string, string> Load()
        {
            Dictionary<string, string> loaded = new Dictionary<string, string>();
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                    loaded[line.Substring(0, line.IndexOf('\t'))] = line.Substring(line.IndexOf('\t') + 1);
            return loaded;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.ContainsKey(key) && int.TryParse(values[key], out value) ? value : defaultValue;
        }
        public static void SetInt(string key, int value) { values[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue) { return values.ContainsKey(key) ? values[key] : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(file, lines);
        }
        // For the host: a fresh start for each test.
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Time
    {
        internal static int frameCount;
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return frameCount * deltaTime; } }
    }

    public static class Screen
    {
        public static int width = 1024, height = 768;
        // For the host.
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate;
        // Settable by the host, to play another platform.
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        // For the host: the last address opened.
        public static string openedURL;
        public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static bool held;
        static int pressFrame = -1;
        // Set by the host: where the pointer is, and the touches on the screen.
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        // For the host: presses or lets go of the pointer's button; a press is "down" in the next frame only.
        public static void SetMouseButton(bool down, Vector3 position)
        {
            if (down && !held) pressFrame = Time.frameCount + 1;
            held = down;
            mousePosition = position;
        }
        internal static void Reset() { held = false; touches = new Touch[0]; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && held && pressFrame == Time.frameCount; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { return null; } }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}

// Stand-in for the Unity engine's values and services: input held by the host, the device, PlayerPrefs (in
// memory), JSON and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine;

public struct Vector3 {
    public float x, y, z;
    public static readonly Vector3 zero = new Vector3(0, 0, 0);

    public Vector3(float x, float y, float z) {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public float sqrMagnitude {
        get { return x * x + y * y + z * z; }
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

    public override string ToString() {
        return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
}

public struct Vector2 {
    public float x, y;
}

// Nothing turns here.
public struct Quaternion {
    public static Quaternion Euler(Vector3 euler) { return new Quaternion(); }
}

public struct Color {
    public float a;
}

public static class Time {
    /// <summary>
    /// A fixed 0.02 seconds per frame here, where Unity measures each frame; Engine's clock counts
    /// frames at this step, so a one-second Invoke falls due 50 frames later.
    /// </summary>
    public static float deltaTime = 0.02f;
}

public static class Random {
    static System.Random random = new System.Random();

    public static void InitState(int seed) { random = new System.Random(seed); }
    public static int Range(int min, int max) { return random.Next(min, max); }
    public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    public static float value { get { return (float)random.NextDouble(); } }
}

public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
}

public enum KeyCode { A, D, LeftArrow, RightArrow }

public struct Touch {
    public Vector2 position;
}

// Held by the host.
public static class Input {
    public static HashSet<KeyCode> held = new();
    public static List<Touch> touches = new();

    public static int touchCount { get { return touches.Count; } }
    public static Touch GetTouch(int index) { return touches[index]; }
    public static bool GetKey(KeyCode key) { return held.Contains(key); }
}

public static class Screen {
    public static int width = 1280;
}

public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

public static class Application {
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

    // No browser here: the address is printed.
    public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
}

public static class SystemInfo {
    public static string deviceModel = "Stand-in PC";
    public static string deviceName = "stand-in";
    public static string deviceUniqueIdentifier = "stand-in-device";
}

public static class QualitySettings {
    public static int antiAliasing = 2;
    /// <summary>
    /// Always 3 here, whatever the settings, where Unity reports the current quality level.
    /// </summary>
    public static int GetQualityLevel() { return 3; }
}

public static class PlayerPrefs {
    public static SortedDictionary<string, int> values = new();

    public static bool HasKey(string key) { return values.ContainsKey(key); }
    public static int GetInt(string key) { return values.GetValueOrDefault(key); }
    public static void SetInt(string key, int value) { values[key] = value; }
}

// Public fields, as Unity serialises them.
public static class JsonUtility {
    /// <summary>
    /// IncludeFields adds public fields, but public properties are written as well, which Unity's
    /// JsonUtility leaves out.
    /// </summary>
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
    public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
}

public class WWWForm {
    internal Dictionary<string, string> fields = new();

    public void AddField(string fieldName, string value) { fields[fieldName] = value; }
}

// The score-server stand-in answers at once, in this process.
public class WWW {
    public string text = string.Empty;
    public string error;

    public WWW(string url, WWWForm form) {
        string answer = ScoreServer.Answer(url, form.fields);
        if (answer == null) {
            this.error = "404 Not Found";
        } else {
            this.text = answer;
        }
    }
}

// Host: typed into the next text field; clicked for one frame.
public static class GUILayout {
    public static string typed;
    public static string clicked;

    public static void Space(float pixels) { }

    public static string TextField(string text) {
        string result = typed ?? text;
        typed = null;
        return result;
    }

    public static bool Button(string text) {
        return text == clicked;
    }
}

public abstract class PropertyAttribute : Attribute { }

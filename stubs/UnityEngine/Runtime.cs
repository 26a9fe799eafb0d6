// Stand-in for the Unity engine: Time, Input, KeyCode, Debug, Gizmos, Application and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static float unscaledTime { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static float timeScale { get; set; } = 1f;
}

public enum KeyCode
{
    None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return
}

public static class Input
{
    private static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
    private static HashSet<KeyCode> s_Previous = new HashSet<KeyCode>();

    public static bool GetKey(KeyCode key) => s_Held.Contains(key);

    public static bool GetKeyDown(KeyCode key) => s_Held.Contains(key) && !s_Previous.Contains(key);

    internal static void SetHeld(KeyCode[] keys)
    {
        s_Previous = s_Held;
        s_Held = new HashSet<KeyCode>(keys ?? new KeyCode[0]);
    }
}

public static class Debug
{
#if DEBUG
    public static bool isDebugBuild { get; set; } = true;
#else
    public static bool isDebugBuild { get; set; } = false;
#endif

    public static void Log(object message) => Console.Error.WriteLine("[log] " + message);

    public static void LogWarning(object message) => Console.Error.WriteLine("[warning] " + message);

    public static void LogError(object message) => Console.Error.WriteLine("[error] " + message);
}

public static class Gizmos
{
    public static Color color { get; set; } = Color.white;

    public static void DrawWireCube(Vector3 center, Vector3 size) { }
}

public static class Application
{
    public static string loadedLevel { get; set; }
    public static int loadLevelCount { get; set; }

    public static void LoadLevel(string name)
    {
        loadedLevel = name;
        loadLevelCount++;
    }

    // Host entry (not a Unity API): runs one frame of `seconds` with the given keys held.
    public static void RunFrame(float seconds, params KeyCode[] keysHeld)
    {
        Input.SetHeld(keysHeld);
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        Time.unscaledTime += seconds;
        PlayerLoop.RunFrame();
    }
}

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspectorAttribute : Attribute { }

using UnityEngine;

/// <summary>
/// Short log calls over Debug: D for debug lines, W for warnings, E for errors.
/// </summary>
public static class Log
{
    public static void D(object message)
    {
        if (Debug.isDebugBuild)
            Debug.Log(message);
    }

    public static void W(object message)
    {
        Debug.LogWarning(message);
    }

    public static void E(object message)
    {
        Debug.LogError(message);
    }
}

using System;
using UnityEngine;

// The game's log by channel, on Unity's log. The game names it without a namespace (SoundManager, in the global
// namespace, imports none of SyroLio), so it stands in the global namespace.
public enum MonoLogChannel
{
    AdjustAnalytics,
    Configs,
    Exceptions,
    Game,
    Sound
}

public static class MonoLog
{
    public static void Log(MonoLogChannel channel, string message)
    {
        Debug.Log(Format(channel, message));
    }

    public static void LogWarning(MonoLogChannel channel, string message)
    {
        Debug.LogWarning(Format(channel, message));
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void LogException(MonoLogChannel channel, Exception exception, string message)
    {
        Debug.LogError(Format(channel, message));
        Debug.LogException(exception);
    }

    private static string Format(MonoLogChannel channel, string message)
    {
        return string.Format("[{0}] {1}", channel, message);
    }
}

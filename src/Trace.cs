using UnityEngine;

/// <summary>
/// The game's log: writes through Debug with the current scene's controller (SetMono) as the
/// context object, so a log entry points at the scene that wrote it.
/// </summary>
public static class Trace
{
    private static MonoBehaviour _mono;

    /// <summary>
    /// Called by each scene controller on Awake.
    /// </summary>
    public static void SetMono(MonoBehaviour mono)
    {
        _mono = mono;
    }

    public static void Log(object message)
    {
        Debug.Log(message, Context);
    }

    public static void LogWarning(object message)
    {
        Debug.LogWarning(message, Context);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message, Context);
    }

    private static Object Context
    {
        // A destroyed scene object compares equal to null (Unity's Object rule).
        get { return _mono != null ? _mono : null; }
    }
}

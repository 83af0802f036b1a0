using UnityEngine;

/// <summary>
///  The game's log
/// </summary>
public static class GLConsole
{
    /// <summary>
    ///  Writes one log line through Debug.Log.
    /// </summary>
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}

/*
 * Thin static wrappers pass each message straight to UnityEngine.Debug at the matching severity;
 * the optional context object lets the editor highlight the related scene object when the log
 * entry is selected.
 */
using UnityEngine;

// The project's logging, written to the engine's Debug log.
public class Debuger
{
    public static void oLLog(object message, Object context = null)
    {
        Debug.Log(message, context);
    }

    /// <summary>
    /// Same as oLLog but with no context object.
    /// </summary>
    public static void log(object message)
    {
        Debug.Log(message);
    }

    public static void oLLogWarning(object message, Object context = null)
    {
        Debug.LogWarning(message, context);
    }

    public static void oLLogError(object message, Object context = null)
    {
        Debug.LogError(message, context);
    }

    public static void oLLogException(System.Exception exception)
    {
        Debug.LogException(exception);
    }
}

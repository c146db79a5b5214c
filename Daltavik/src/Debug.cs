/*
 * Wraps UnityEngine.Debug, so code in the global namespace that calls Debug reaches these methods
 * instead. Each log method is Conditional on UNITY_EDITOR or DEVELOPMENT_BUILD, so its calls,
 * including their argument expressions, are removed unless one of those symbols is defined. The
 * extra e parameter is ignored.
 */
using UnityEngine;
using System.Diagnostics;

public class Debug
{
    public static bool isDebugBuild
    {
        get
        {
            return UnityEngine.Debug.isDebugBuild;
        }
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void Log(object o, object e = null)
    {
        UnityEngine.Debug.Log(o.ToString());
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void LogError(object o, object e = null)
    {
        UnityEngine.Debug.LogError(o.ToString());
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void LogException(System.Exception o, object e = null)
    {
        UnityEngine.Debug.LogException(o);
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void LogWarning(object o, object e = null)
    {
        UnityEngine.Debug.LogWarning(o);
    }
}

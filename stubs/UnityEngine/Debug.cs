// Stand-in for UnityEngine (engine): Debug, printing through Engine.Print, for running the scripts without Unity.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message)
		{
			Engine.Print("[log] " + message);
		}

		public static void LogWarning(object message)
		{
			Engine.Print("[warning] " + message);
		}

		public static void LogError(object message)
		{
			Engine.Print("[error] " + message);
		}

		public static void LogException(Exception exception)
		{
			Engine.PrintException(exception);
		}
	}
}

// Stand-in for UnityEngine (engine, Android bridge): AndroidJavaClass/AndroidJavaObject answering the one call chain the scripts make, for running the scripts without Unity.
using System;

namespace UnityEngine
{
	// UnityPlayer.currentActivity.getFilesDir().getCanonicalPath() is Application.persistentDataPath; anything else throws.
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string kind;

		internal AndroidJavaObject(string kind) { this.kind = kind; }

		public T Call<T>(string methodName, params object[] args)
		{
			object result = null;
			if (kind == "activity" && methodName == "getFilesDir" && typeof(T) == typeof(AndroidJavaObject)) {
				result = new AndroidJavaObject("filesDir");
			} else if (kind == "filesDir" && methodName == "getCanonicalPath" && typeof(T) == typeof(string)) {
				result = Application.persistentDataPath;
			} else {
				throw new NotSupportedException("stand-in: no Java call " + kind + "." + methodName);
			}
			return (T)result;
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			if (kind == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject("activity");
			}
			throw new NotSupportedException("stand-in: no Java field " + kind + "." + fieldName);
		}
	}
}

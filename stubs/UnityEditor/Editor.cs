// Stand-in for UnityEditor (editor host): asset lookup over registered assets, a save that asks the processors, the update hook.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEditor
{
	public class AssetModificationProcessor
	{
	}

	public static class AssetDatabase
	{
		static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();

		// Stand-in only: the example registers what lies at a path such as "Assets/X.prefab".
		public static void Register(string path, UnityEngine.Object asset)
		{
			assets[path] = asset;
		}

		public static UnityEngine.Object LoadMainAssetAtPath(string path)
		{
			UnityEngine.Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		// Stand-in save: every processor's static OnWillSaveAssets(string[]) is asked in turn; returns the paths let through.
		public static string[] SaveAssets(params string[] paths)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try {
					types = assembly.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					types = e.Types;
				}
				foreach (var type in types) {
					if (type == null || !type.IsSubclassOf(typeof(AssetModificationProcessor))) {
						continue;
					}
					var method = type.GetMethod("OnWillSaveAssets", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string[]) }, null);
					if (method != null) {
						paths = (string[])method.Invoke(null, new object[] { paths });
					}
				}
			}
			return paths;
		}
	}

	public static class EditorApplication
	{
		public delegate void CallbackFunction();

		public static CallbackFunction update;

		// Stand-in only: one editor update.
		public static void Tick()
		{
			if (update != null) {
				update();
			}
		}
	}
}

// The editor's part, in short: two prefab assets, one with a missing script, are registered and saved, so the
// save hook checks them; then one editor update runs the native kit's scheduled callbacks.
using UnityEditor;
using UnityEngine;
using VoxelBusters.Utility;

namespace Player
{
	public static class EditorExample
	{
		public static void Run()
		{
			AssetDatabase.Register("Assets/Prefabs/Broken.prefab", Engine.Prefab(() => {
				var o = new GameObject("Broken");
				var child = new GameObject("Body");
				child.transform.SetParent(o.transform, false);
				child.AddMissingScript();
				return o;
			}));
			AssetDatabase.Register("Assets/Prefabs/Whole.prefab", Engine.Prefab(() => new GameObject("Whole")));
			var saved = AssetDatabase.SaveAssets("Assets/Prefabs/Broken.prefab", "Assets/Prefabs/Whole.prefab");
			Engine.Print("[editor] saved " + string.Join(", ", saved));
			EditorScheduler.ScheduleUpdate += () => Engine.Print("[editor] scheduled update");
			EditorApplication.Tick();
		}
	}
}

// Stand-in for UnityEngine (engine): Resources, ResourceRequest and TextAsset, plain, for running the scripts without Unity.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		// What the player registered for the path, else <dataPath>/Resources/<path>.txt as a TextAsset, else null.
		public static Object Load(string path)
		{
			Object asset;
			if (Engine.resources.TryGetValue(path, out asset) && asset != null) {
				return asset;
			}
			var file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
			if (File.Exists(file)) {
				return new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path));
			}
			return null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			var asset = Load(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest(Load(path));
		}
	}

	// Loads finish at once.
	public class ResourceRequest
	{
		readonly Object loaded;

		internal ResourceRequest(Object asset) { loaded = asset; }

		public Object asset { get { return loaded; } }

		public bool isDone { get { return true; } }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		internal TextAsset(byte[] bytes, string assetName)
		{
			data = bytes;
			name = assetName;
		}

		public string text { get { return new StreamReader(new MemoryStream(data), true).ReadToEnd(); } }

		public byte[] bytes { get { return data; } }
	}
}

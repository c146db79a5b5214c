// Stand-in for UnityEngine (engine): WWW reading local files (jar:file:// app assets, file://), for running the scripts without Unity.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW
	{
		readonly byte[] data = new byte[0];
		readonly string failure;

		// jar:file://<dataPath>!/assets/<file> is read from <dataPath>/assets/<file>; file://<path> from <path>.
		public WWW(string url)
		{
			string path = null;
			if (url.StartsWith("jar:file://", StringComparison.Ordinal)) {
				var parts = url.Substring("jar:file://".Length).Split(new[] { "!/" }, 2, StringSplitOptions.None);
				path = parts.Length == 2 ? Path.Combine(parts[0], parts[1]) : null;
			} else if (url.StartsWith("file://", StringComparison.Ordinal)) {
				path = url.Substring("file://".Length);
			}
			if (path == null) {
				failure = "unsupported url: " + url;
			} else if (!File.Exists(path)) {
				failure = "file not found: " + path;
			} else {
				data = File.ReadAllBytes(path);
			}
		}

		public bool isDone { get { return true; } }

		public byte[] bytes { get { return data; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }

		public string error { get { return failure; } }
	}
}

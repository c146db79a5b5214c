using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Daltavik.Tests
{
	/// <summary>
	/// Starts the player's boot on a data folder of the test's own and drives it by the player's commands.
	/// </summary>
	static class Play
	{
		public static string data;

		public static void Start(Action<string> prepare = null)
		{
			data = Path.Combine(Path.GetTempPath(), "daltavik-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(data);
			Environment.SetEnvironmentVariable("DALTAVIK_DATA", data);
			if (prepare != null)
			{
				prepare(data);
			}
			// The database connection of a previous test belongs to its data folder.
			typeof(DataService).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Player.Game.Boot();
		}

		public static void Do(params string[] commands)
		{
			foreach (var c in commands)
			{
				Player.Commands.Run(c);
			}
		}

		public static GameObject Find(string path)
		{
			return Player.Commands.Find(path);
		}

		public static string Text(string path)
		{
			return Find(path).GetComponent<Text>().text;
		}

		public static bool Printed(string line)
		{
			return Engine.lines.Contains(line);
		}
	}
}

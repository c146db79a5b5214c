using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Daltavik.Database.Schema;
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
			// Each boot is a fresh app start: the store manager belongs to the previous one.
			typeof(PurchasingManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Player.Game.Boot();
		}

		/// <summary>
		/// The quest's row as the database holds it now.
		/// </summary>
		public static MstQuest Quest(int stage, int quest)
		{
			return DataService.instance.connection.Query<MstQuest>("SELECT * FROM m_quest WHERE stage_id = ? AND quest_id = ?", stage, quest)[0];
		}

		/// <summary>
		/// Ends a battle at once by one base's death. With load, a battle of the quest (null: none chosen) is loaded
		/// first, its clock stopped at the given time and the player's base given the damage; without, the battle on
		/// screen ends as it runs.
		/// </summary>
		public static void EndBattle(MstQuest quest, bool win = true, float time = 100f, float damage = 0f, bool load = true)
		{
			if (load)
			{
				GameDataManager.instance.quest = quest;
				Engine.LoadScene("Card");
				Engine.Run(1.5f);
				TimeControl.Instance.Stop();
				UnityEngine.Object.FindObjectOfType<GameManager>().time = time;
				GameObject.Find("PlayerBase").GetComponent<UnitLifeComponent>().ChangeLife(damage, 0);
			}
			GameObject.Find(win ? "EnemyBase" : "PlayerBase").GetComponent<UnitLifeComponent>().ChangeLife(100000, 0);
			Engine.Run(0.1f);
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

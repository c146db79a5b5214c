// The player's commands: taps and holds through the event system, typing, waiting, GUI presses, camera touches,
// the network switch, and the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public static class Commands
	{
		/// <summary>
		/// Runs one command line; false on quit.
		/// </summary>
		public static bool Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				return true;
			}
			var parts = line.Split(new[] { ' ' }, 2);
			var arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0])
			{
				case "quit":
					return false;
				case "tap":
					Press(arg, 0.1f);
					break;
				case "hold":
					Press(arg, 1.5f);
					break;
				case "type":
					var at = arg.IndexOf(' ');
					var field = Find(at < 0 ? arg : arg.Substring(0, at));
					var value = at < 0 ? string.Empty : arg.Substring(at + 1);
					var slider = field.GetComponent<Slider>();
					if (slider != null)
					{
						// As a drag does: the slider's onValueChanged runs.
						slider.value = float.Parse(value, CultureInfo.InvariantCulture);
					}
					else
					{
						var input = field.GetComponent<InputField>();
						input.text = value;
						input.onEndEdit.Invoke(input.text);
					}
					Engine.Run(0.1f);
					break;
				case "wait":
					Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
					break;
				case "gui":
					GUI.Press(arg);
					Engine.Run(0.1f);
					break;
				case "touch":
					Touches(arg.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray());
					break;
				case "network":
					Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
					break;
				case "screen":
					Console.Write(Screen());
					break;
				default:
					Console.WriteLine("? " + line);
					break;
			}
			return true;
		}

		/// <summary>
		/// The active object at a path of names from its root; `name#N` is the N-th active sibling of that name, as
		/// `screen` prints it.
		/// </summary>
		public static GameObject Find(string path)
		{
			var names = path.Split('/');
			var at = Pick(Engine.SceneObjects().Where(o => o.transform.parent == null).Select(o => o.transform), names[0]);
			for (int i = 1; at != null && i < names.Length; i++)
			{
				at = Pick(at.Cast<Transform>(), names[i]);
			}
			if (at == null || !at.gameObject.activeInHierarchy)
			{
				throw new ArgumentException("no active object " + path);
			}
			return at.gameObject;
		}

		static Transform Pick(IEnumerable<Transform> list, string name)
		{
			int n = 1;
			var mark = name.LastIndexOf('#');
			if (mark > 0 && int.TryParse(name.Substring(mark + 1), out n))
			{
				name = name.Substring(0, mark);
			}
			return list.Where(t => t.gameObject.activeSelf && t.name == name).Skip(n - 1).FirstOrDefault();
		}

		/// <summary>
		/// A press held for some seconds on the object, then released on it: down, up and click go to the
		/// object or its nearest parent that handles them.
		/// </summary>
		static void Press(string path, float seconds)
		{
			var target = Find(path);
			var data = new PointerEventData(EventSystem.current);
			ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
			Engine.Run(seconds);
			ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerUpHandler);
			ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
			Engine.Run(0.5f);
		}

		/// <summary>
		/// One finger moved from (x1, y1) to (x2, y2), or with four more numbers a second finger too, in screen
		/// pixels over ten frames, then lifted.
		/// </summary>
		static void Touches(float[] v)
		{
			for (int i = 0; i <= 10; i++)
			{
				float k = i / 10f;
				var touches = new Touch[v.Length / 4];
				for (int f = 0; f < touches.Length; f++)
				{
					var p = new Vector2(Mathf.Lerp(v[f * 4], v[f * 4 + 2], k), Mathf.Lerp(v[f * 4 + 1], v[f * 4 + 3], k));
					touches[f] = new Touch { fingerId = f, position = p, phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved };
				}
				Input.SetTouches(touches);
				Engine.Step();
			}
			Input.SetTouches();
			Engine.Run(0.1f);
		}

		/// <summary>
		/// The loaded scene, then every active object that shows something: texts, buttons, toggles, sliders,
		/// input fields, in a battle the units, and images that show nothing else.
		/// </summary>
		public static string Screen()
		{
			var s = new StringBuilder();
			s.AppendLine("== scene " + Engine.activeScene + string.Format(CultureInfo.InvariantCulture, " (time {0:0.0})", Time.time));
			var battle = UnityEngine.Object.FindObjectOfType<GameManager>();
			if (battle != null)
			{
				s.AppendLine(string.Format(CultureInfo.InvariantCulture, "battle time {0:0.0}", battle.time));
			}
			foreach (var root in Engine.SceneObjects().Where(o => o.transform.parent == null && o.activeInHierarchy))
			{
				Print(s, root.transform, root.name);
			}
			return s.ToString();
		}

		static void Print(StringBuilder s, Transform t, string path)
		{
			var o = t.gameObject;
			var length = s.Length;
			var text = o.GetComponent<Text>();
			if (text != null && text.enabled)
			{
				s.AppendLine(path + ": \"" + text.text.Replace("\n", "\\n") + "\"");
			}
			var button = o.GetComponent<Button>();
			if (button != null)
			{
				var sprite = button.image != null && button.image.sprite != null ? ", " + button.image.sprite.name : "";
				s.AppendLine(path + " [button" + (button.interactable ? "" : " off") + sprite + "]");
			}
			var toggle = o.GetComponent<Toggle>();
			if (toggle != null)
			{
				s.AppendLine(path + " [toggle " + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : ", off") + "]");
			}
			var slider = o.GetComponent<Slider>();
			if (slider != null)
			{
				s.AppendLine(path + string.Format(CultureInfo.InvariantCulture, " [slider {0:0.##}]", slider.value));
			}
			var input = o.GetComponent<InputField>();
			if (input != null)
			{
				s.AppendLine(path + " [input \"" + input.text + "\"]");
			}
			var life = o.GetComponent<UnitLifeComponent>();
			if (life != null)
			{
				s.AppendLine(path + string.Format(CultureInfo.InvariantCulture, " [unit {0} x={1:0.0} life={2:0}/{3:0}]",
					LayerMask.LayerToName(o.layer), t.position.x, life.GetLife(), life.maxLife));
			}
			var image = o.GetComponent<Image>();
			if (s.Length == length && image != null && image.enabled)
			{
				s.AppendLine(path + " [image" + (image.sprite != null ? " " + image.sprite.name : "") + "]");
			}
			var seen = new Dictionary<string, int>();
			foreach (Transform c in t)
			{
				if (c.gameObject.activeSelf)
				{
					int n;
					seen.TryGetValue(c.name, out n);
					seen[c.name] = ++n;
					Print(s, c, path + "/" + c.name + (n > 1 ? "#" + n : ""));
				}
			}
		}
	}
}

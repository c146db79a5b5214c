// What the scene builders share: UI objects made as the Unity project holds them, with buttons bound as the
// inspector binds them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class Build
	{
		public static GameObject Node(string name, GameObject parent = null, bool active = true)
		{
			var o = new GameObject(name, typeof(RectTransform));
			if (parent != null)
			{
				o.transform.SetParent(parent.transform, false);
			}
			o.SetActive(active);
			return o;
		}

		public static Text Label(string name, GameObject parent, string text = "")
		{
			var t = Node(name, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Picture(string name, GameObject parent)
		{
			return Node(name, parent).AddComponent<Image>();
		}

		/// <summary>
		/// A button with its image; when a target is given, a click calls that method on it.
		/// </summary>
		public static T Button<T>(string name, GameObject parent, Object target = null, string method = null, object argument = null) where T : Button
		{
			var o = Node(name, parent);
			var image = o.AddComponent<Image>();
			var b = o.AddComponent<T>();
			b.targetGraphic = image;
			if (target != null)
			{
				b.onClick.AddPersistentListener(target, method, argument);
			}
			return b;
		}

		/// <summary>
		/// The UI manager with its page root, overlay root and loading canvas under the canvas.
		/// </summary>
		public static UIManager Manager(GameObject canvas)
		{
			var ui = new GameObject("UIManager").AddComponent<UIManager>();
			ui.root = Node("Pages", canvas);
			ui.overlayRoot = Node("Overlays", canvas);
			ui.LoadCanvas = Node("Loading", canvas, false);
			ui.LoadCanvas.AddComponent<CanvasGroup>();
			return ui;
		}

		/// <summary>
		/// A dialog overlay with its text and OK and cancel buttons; the end of its hide animation closes it.
		/// </summary>
		public static DialogOverlayComponent Dialog(string name, GameObject overlays)
		{
			var o = Node(name, overlays, false);
			var d = o.AddComponent<DialogOverlayComponent>();
			o.AddComponent<Animator>().AddEvent("hide", 0.3f, "OnCloseAnimationFinish");
			d.text = Label("Text", o);
			Button("OK", o, d, "OnClickOK");
			Button("Cancel", o, d, "OnClickCancel");
			return d;
		}

		public static Button Button(string name, GameObject parent, Object target = null, string method = null, object argument = null)
		{
			return Button<Button>(name, parent, target, method, argument);
		}
	}
}

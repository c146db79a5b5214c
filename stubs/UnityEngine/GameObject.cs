// Stand-in for UnityEngine (engine): GameObject, plain, for running the scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool kept;
		internal readonly bool asset;
		internal int missingScripts;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			asset = Engine.MakingAssets;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Engine.Attach(this, rect ? new RectTransform() : new Transform());
			Engine.Register(this);
			foreach (var t in components)
				if (t != typeof(RectTransform) && t != typeof(Transform))
					AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy { get { return !asset && !destroyed && ActiveChain(); } }

		// Active itself and all its parents (also for assets, whose components can still be looked up).
		internal bool ActiveChain()
		{
			for (var t = transform; t != null; t = t.parent)
				if (!t.gameObject.activeSelfValue)
					return false;
			return true;
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			activeSelfValue = value;
			Engine.RefreshTree(this);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform))
				return transform;
			if (componentType == typeof(RectTransform)) {
				if (!(transform is RectTransform))
					transform.ReplaceWith(new RectTransform());
				return transform;
			}
			var c = (Component)Activator.CreateInstance(componentType, true);
			Engine.Attach(this, c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components)
				if (c is T t)
					list.Add(t);
			for (int i = 0; i < missingScripts && typeof(T) == typeof(Component); i++)
				list.Add(default(T));
			return list.ToArray();
		}

		// Stand-in only: a component whose script is gone (a missing script); GetComponents<Component>() gives it as null.
		public void AddMissingScript() { missingScripts++; }

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.ActiveChain())
				return;
			foreach (var c in go.components)
				if (c is T t)
					list.Add(t);
			foreach (var child in go.transform.children)
				Collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent) {
				if (!t.gameObject.ActiveChain())
					continue;
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }

		// An active object by name, or by path from a root ("a/b").
		public static GameObject Find(string name)
		{
			var path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (var go in Engine.SceneObjects()) {
				if (!go.activeInHierarchy)
					continue;
				if (slash < 0) {
					if (go.name == path)
						return go;
				} else if (go.transform.parent == null && go.name == path.Substring(0, slash)) {
					var t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			var all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, and FindGameObjectWithTag
		/// gives null, unlike Unity, which throws a UnityException for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var go in Engine.SceneObjects())
				if (go.activeInHierarchy && go.tag == tag)
					list.Add(go);
			return list.ToArray();
		}
	}
}

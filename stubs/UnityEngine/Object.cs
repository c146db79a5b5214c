// Stand-in for UnityEngine (engine): Object, with destroyed-equals-null, Instantiate, Destroy and finding, plain, for running the scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;

		int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		// Destroyed at the end of the frame (or t seconds of game time later).
		public static void Destroy(Object obj, float t = 0f) { Engine.RequestDestroy(obj, t); }

		/// <summary>
		/// In this stub, kept is set on any GameObject, even one with a parent, unlike Unity, which
		/// applies DontDestroyOnLoad only to root GameObjects and warns otherwise.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = Engine.GameObjectOf(target);
			if (go != null)
				go.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in Engine.FindAll(type))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var o in Engine.FindAll(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public static Object Instantiate(Object original) { return Clone(original, null, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		// Clones the hierarchy: components are made anew and their public and [SerializeField] fields copied,
		// with references into the cloned hierarchy pointed at the clones. Awake/OnEnable run after the copy.
		static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var source = Engine.GameObjectOf(original);
			if (source == null) {
				// In this stub, an Object with no GameObject, such as a ScriptableObject, is
				// copied shallowly, so its arrays, lists and nested objects stay shared with the
				// original, unlike Unity, which copies its serialized data.
				var copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			Engine.BeginBuild();
			try {
				var root = CloneTree(source, map);
				foreach (var pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map, 0);
				root.name = source.name + "(Clone)";
				if (parent != null)
					root.transform.SetParent(parent, false);
				if (placed) {
					root.transform.position = position;
					root.transform.rotation = rotation;
				} else if (parent == null) {
					root.transform.position = source.transform.position;
				}
			} finally {
				Engine.EndBuild();
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			go.activeSelfValue = src.activeSelfValue;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocal(src.transform);
			foreach (var c in src.components) {
				if (c is Transform)
					continue;
				var copy = go.AddComponent(c.GetType());
				if (copy is Behaviour b)
					b.enabledValue = ((Behaviour)c).enabledValue;
				map[c] = copy;
			}
			foreach (var child in src.transform.children.ToArray())
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		// The fields a script serializes: public or [SerializeField], not static, readonly or [NonSerialized].
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized)
						continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
						yield return f;
				}
			}
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in SerializedFields(src.GetType())) {
				bool ok;
				var v = CopyValue(f.GetValue(src), map, depth, out ok);
				if (ok)
					f.SetValue(dst, v);
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool ok)
		{
			ok = true;
			if (v == null)
				return null;
			if (v is Object o) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (v is UnityEventBase e)
				return e.CloneMapped(x => { Object m; return x != null && map.TryGetValue(x, out m) ? m : x; });
			var type = v.GetType();
			if (type.IsValueType || v is string)
				return v;
			if (depth > 10) {
				ok = false;
				return null;
			}
			if (v is Array array) {
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) {
					bool itemOk;
					var item = CopyValue(array.GetValue(i), map, depth + 1, out itemOk);
					if (itemOk)
						copy.SetValue(item, i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (var x in (IList)v) {
					bool itemOk;
					var item = CopyValue(x, map, depth + 1, out itemOk);
					list.Add(itemOk ? item : null);
				}
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System", StringComparison.Ordinal) && type.Assembly != typeof(object).Assembly) {
				var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			ok = false;
			return null;
		}
	}
}

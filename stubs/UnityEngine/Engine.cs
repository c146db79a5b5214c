// Stand-in for the Unity engine's host (not part of its API): scenes, frame loop, messages, coroutines and destruction, driven by the player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<string> lines = new List<string>();
		public static event Action Updating, LateUpdating;
		public static string activeScene { get; private set; } = "";

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<GameObject> allObjects = new List<GameObject>();
		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingScripts = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroyRequests = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static string pendingLoad;
		static int buildDepth, assetDepth;
		static bool inEndOfFrame;
		static double time, unscaledTime, fixedTime;

		// ---- host API ----

		// Forgets everything of a previous run; objects go without messages.
		public static void Reset()
		{
			foreach (var go in allObjects) {
				go.destroyed = true;
				foreach (var c in go.components)
					c.destroyed = true;
			}
			allObjects.Clear();
			sceneObjects.Clear();
			scripts.Clear();
			pendingScripts.Clear();
			coroutines.Clear();
			destroyRequests.Clear();
			scenes.Clear();
			resources.Clear();
			lines.Clear();
			Updating = null;
			LateUpdating = null;
			pendingLoad = null;
			activeScene = "";
			buildDepth = assetDepth = 0;
			inEndOfFrame = false;
			time = unscaledTime = fixedTime = 0;
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.ResetCache();
			Input.ResetState();
			Application.ResetState();
			GUI.ResetState();
			Physics2D.ResetState();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		// Loads now: every root not kept is destroyed, then the scene's builder runs; Awake/OnEnable come after it.
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Print("[error] Scene '" + name + "' couldn't be loaded: it is not registered.");
				return;
			}
			foreach (var go in sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.kept)
					DestroyNow(go);
			activeScene = name;
			BeginBuild();
			try {
				build();
			} finally {
				EndBuild();
			}
		}

		// The load that SceneManager.LoadScene and Application.LoadLevel ask for, done at the end of the frame.
		public static void RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name)) {
				Print("[error] Scene '" + name + "' couldn't be loaded: it is not registered.");
				return;
			}
			pendingLoad = name;
		}

		// Objects made inside build are assets: outside the scene, no messages, kept across loads.
		public static GameObject Prefab(Func<GameObject> build)
		{
			assetDepth++;
			try {
				return build();
			} finally {
				assetDepth--;
			}
		}

		// Every live object in the scene (kept ones too), in creation order.
		public static IEnumerable<GameObject> SceneObjects() { return sceneObjects.ToArray(); }

		public static void Print(string line)
		{
			lines.Add(line);
			Console.Out.WriteLine(line);
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f)
		{
			double left = seconds;
			while (left > 1e-6) {
				float step = (float)Math.Min(deltaTime, left);
				Step(step);
				left -= step;
			}
		}

		// One frame.
		public static void Step(float deltaTime = 1f / 30f)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			float scaled = deltaTime * Time.timeScale;
			time += scaled;
			unscaledTime += deltaTime;
			Time.unscaledTime = (float)unscaledTime;
			Time.time = (float)time;
			Time.deltaTime = scaled;

			RunStarts();
			// Unlike Unity, there is no Time.maximumDeltaTime to cap the catch-up, so Step(1f)
			// with fixedDeltaTime 0.02 runs 50 FixedUpdate and physics steps in one frame.
			while (Time.fixedDeltaTime > 0 && fixedTime + Time.fixedDeltaTime <= time + 1e-6) {
				fixedTime += Time.fixedDeltaTime;
				Time.time = (float)fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate", null);
				Physics2D.Simulate(Time.fixedDeltaTime);
			}
			Time.time = (float)time;
			Time.deltaTime = scaled;

			Broadcast("Update", null);
			RunCoroutines();
			Fire(Updating);
			Animator.Tick(scaled);
			Broadcast("LateUpdate", null);
			Fire(LateUpdating);
			// OnGUI is sent once a frame here, whereas Unity calls it at least twice a frame, for
			// the layout and repaint events, plus once per input event.
			Broadcast("OnGUI", null);
			Broadcast("OnPreRender", s => s.GetComponent<Camera>() != null);

			inEndOfFrame = true;
			RunCoroutines();
			inEndOfFrame = false;
			// Pending destroys run only after the end-of-frame coroutines, whereas Unity completes
			// destruction before rendering, so OnPreRender and end-of-frame code here still meet
			// those objects.
			RunDestroys();
			if (pendingLoad != null) {
				var name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
		}

		// ---- objects ----

		internal static bool MakingAssets { get { return assetDepth > 0; } }

		internal static void Register(GameObject go)
		{
			allObjects.Add(go);
			if (!go.asset)
				sceneObjects.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			var script = c as MonoBehaviour;
			if (script == null || go.asset)
				return;
			scripts.Add(script);
			if (buildDepth > 0) {
				script.pending = true;
				pendingScripts.Add(script);
			} else {
				Refresh(script);
			}
		}

		internal static GameObject GameObjectOf(Object o)
		{
			var c = o as Component;
			return c != null ? c.owner : o as GameObject;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (var go in sceneObjects.ToArray()) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (var c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
			}
		}

		// While a builder runs or Instantiate clones, Awake/OnEnable wait until the outermost build is done.
		internal static void BeginBuild() { buildDepth++; }

		internal static void EndBuild()
		{
			if (--buildDepth > 0)
				return;
			var list = pendingScripts.ToArray();
			pendingScripts.Clear();
			foreach (var s in list)
				s.pending = false;
			foreach (var s in list)
				Refresh(s);
		}

		// Brings a script's Awake/OnEnable/OnDisable state in line with its object's activity and enabled flag.
		internal static void Refresh(MonoBehaviour s)
		{
			if (s.destroyed || s.pending || s.owner.asset)
				return;
			bool active = s.owner.activeInHierarchy;
			if (active && !s.awoken) {
				s.awoken = true;
				Message(s, "Awake");
				if (s.destroyed)
					return;
				active = s.owner.activeInHierarchy;
			}
			bool on = active && s.enabledValue && s.awoken;
			if (on && !s.onEnabled) {
				s.onEnabled = true;
				Message(s, "OnEnable");
			} else if (!on && s.onEnabled) {
				s.onEnabled = false;
				Message(s, "OnDisable");
			}
			if (!s.owner.activeInHierarchy)
				StopCoroutines(c => c.owner == s);
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour s)
					Refresh(s);
			foreach (var child in go.transform.children.ToArray())
				RefreshTree(child.gameObject);
		}

		internal static void RequestDestroy(Object o, float t)
		{
			if ((object)o != null)
				destroyRequests.Add(new KeyValuePair<Object, double>(o, time + t));
		}

		static void RunDestroys()
		{
			for (int i = 0; i < destroyRequests.Count; i++) {
				var r = destroyRequests[i];
				if (r.Value <= time + 1e-6) {
					destroyRequests.RemoveAt(i--);
					DestroyNow(r.Key);
				}
			}
		}

		// Destroys at once: OnDisable and OnDestroy for the scripts that had them coming, then the object is gone.
		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed)
				return;
			var go = o as GameObject;
			if (go != null) {
				DestroyTree(go);
				go.transform.SetParentRaw(null);
				return;
			}
			var c = o as Component;
			if (c == null) {
				o.destroyed = true;
				return;
			}
			// A Transform is silently left alone here; Unity also refuses to destroy one, but it
			// logs an error telling you to destroy the GameObject instead.
			if (c is Transform)
				return;
			DestroyComponent(c);
			c.owner.components.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour s && s.onEnabled) {
					s.onEnabled = false;
					Message(s, "OnDisable");
				}
			foreach (var child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
			foreach (var c in go.components.ToArray())
				DestroyComponent(c);
			go.destroyed = true;
			allObjects.Remove(go);
			sceneObjects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			var s = c as MonoBehaviour;
			if (s != null) {
				if (s.onEnabled) {
					s.onEnabled = false;
					Message(s, "OnDisable");
				}
				if (s.awoken)
					Message(s, "OnDestroy");
				StopCoroutines(x => x.owner == s);
				scripts.Remove(s);
				pendingScripts.Remove(s);
			}
			c.destroyed = true;
		}

		// ---- messages ----

		// The named method on the script's class or the nearest base class that declares it, any visibility.
		static MethodInfo[] Methods(Type type, string name)
		{
			var key = (type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			found = null;
			for (var t = type; t != null && found == null; t = t.BaseType) {
				var list = new List<MethodInfo>();
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
						list.Add(m);
				if (list.Count > 0)
					found = list.ToArray();
			}
			methodCache[key] = found;
			return found;
		}

		// Calls the method; an exception in it is printed and the frame goes on. False when there is no such method.
		static bool TryCall(MonoBehaviour s, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			var methods = Methods(s.GetType(), name);
			if (methods == null)
				return false;
			MethodInfo chosen = null;
			object[] args = null;
			foreach (var m in methods) {
				var ps = m.GetParameters();
				if (hasArg && ps.Length == 1 && Fits(ps[0].ParameterType, ref arg)) {
					chosen = m;
					args = new[] { arg };
					break;
				}
			}
			if (chosen == null)
				foreach (var m in methods)
					if (m.GetParameters().Length == 0) {
						chosen = m;
						args = new object[0];
						break;
					}
			if (chosen == null) {
				Print("[error] " + s.GetType().Name + "." + name + " does not take that argument.");
				return true;
			}
			try {
				result = chosen.Invoke(s, args);
			} catch (TargetInvocationException e) {
				PrintException(e.InnerException ?? e);
			}
			return true;
		}

		static bool Fits(Type type, ref object arg)
		{
			if (arg == null)
				return !type.IsValueType;
			if (type.IsInstanceOfType(arg))
				return true;
			if (arg is IConvertible && type.IsPrimitive) {
				try {
					arg = Convert.ChangeType(arg, type);
					return true;
				} catch (Exception) {
					return false;
				}
			}
			return false;
		}

		internal static void PrintException(Exception e)
		{
			var trace = new List<string>();
			foreach (var line in (e.StackTrace ?? "").Split('\n'))
				if (!line.TrimStart().StartsWith("at System.Reflection.", StringComparison.Ordinal))
					trace.Add(line.TrimEnd());
			Print("[exception] " + e.GetType().FullName + ": " + e.Message + "\n" + string.Join("\n", trace));
		}

		internal static object CallMethod(MonoBehaviour s, string name, object arg, bool hasArg)
		{
			object result;
			if (!TryCall(s, name, arg, hasArg, out result))
				Print("[error] " + s.GetType().Name + "." + name + " not found.");
			return result;
		}

		// A message to one script; an IEnumerator that it gives back runs as a coroutine.
		static bool Message(MonoBehaviour s, string name, object arg = null, bool hasArg = false)
		{
			object result;
			if (!TryCall(s, name, arg, hasArg, out result))
				return false;
			var routine = result as IEnumerator;
			if (routine != null)
				StartCoroutine(s, routine, null);
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour s && !s.destroyed)
					received |= Message(s, name, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Print("[error] SendMessage " + name + " has no receiver!");
		}

		static void Broadcast(string name, Func<MonoBehaviour, bool> filter)
		{
			foreach (var s in scripts.ToArray())
				if (!s.destroyed && s.started && s.onEnabled && (filter == null || filter(s)))
					Message(s, name);
		}

		// Start, once, for every script that is awake, active and enabled; repeated for scripts those Starts bring in.
		static void RunStarts()
		{
			for (bool any = true; any;) {
				any = false;
				foreach (var s in scripts.ToArray())
					if (!s.destroyed && !s.started && s.onEnabled) {
						s.started = true;
						any = true;
						Message(s, "Start");
					}
			}
		}

		static void Fire(Action hook)
		{
			if (hook == null)
				return;
			foreach (Action a in hook.GetInvocationList()) {
				try {
					a();
				} catch (Exception e) {
					PrintException(e);
				}
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.owner.activeInHierarchy) {
				Print("[error] Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (var c in coroutines)
				if (match(c))
					c.done = true;
			coroutines.RemoveAll(c => c.done);
		}

		// Runs the routine to its next yield and notes what it waits for.
		static void Advance(Coroutine c)
		{
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				PrintException(e);
				more = false;
			}
			if (!more || c.done) {
				c.done = true;
				return;
			}
			var y = c.routine.Current;
			c.waitFor = y;
			c.frame = Time.frameCount + 1;
			if (y is WaitForSeconds w) {
				c.until = time + w.seconds;
			} else if (y is WaitForEndOfFrame) {
				c.frame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
			} else if (y is IEnumerator e && !(y is CustomYieldInstruction)) {
				c.waitFor = StartCoroutine(c.owner, e, null);
			}
		}

		static bool Ready(Coroutine c)
		{
			var y = c.waitFor;
			if (y is WaitForEndOfFrame)
				return inEndOfFrame && Time.frameCount >= c.frame;
			if (inEndOfFrame)
				return false;
			if (y is Coroutine inner)
				return inner.done;
			if (Time.frameCount < c.frame)
				return false;
			if (y is WaitForSeconds)
				return time + 1e-6 >= c.until;
			if (y is CustomYieldInstruction custom)
				return !custom.keepWaiting;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (var c in coroutines.ToArray()) {
				if (c.done)
					continue;
				if (c.owner.destroyed || !c.owner.owner.activeInHierarchy) {
					c.done = true;
					continue;
				}
				bool ready;
				try {
					ready = Ready(c);
				} catch (Exception e) {
					PrintException(e);
					c.done = true;
					continue;
				}
				if (ready)
					Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}
}

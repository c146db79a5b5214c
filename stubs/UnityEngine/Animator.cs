// Stand-in for UnityEngine (engine, animation): Animator keeping bools, with timed events standing in for clip events, for running the scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
	}

	public class Animator : Behaviour
	{
		[Serializable]
		class ClipEvent
		{
			public string trigger;
			public float seconds;
			public string method;
		}

		class Pending
		{
			public float left;
			public string method;
		}

		// Kept as serialized data so clones carry the events as a prefab's animator would.
		[SerializeField] List<ClipEvent> clipEvents = new List<ClipEvent>();

		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly List<Pending> pending = new List<Pending>();
		bool playing;

		// Stand-in: after SetTrigger(trigger), once that many seconds have passed, the method is sent to this
		// object (the clip's animation event). A null or empty trigger means the entry clip: timed from when the
		// animator becomes active.
		public void AddEvent(string trigger, float seconds, string method)
		{
			clipEvents.Add(new ClipEvent { trigger = trigger ?? "", seconds = seconds, method = method });
		}

		public void SetTrigger(string name)
		{
			Schedule(name);
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool v;
			return bools.TryGetValue(name, out v) && v;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		void Schedule(string trigger)
		{
			foreach (var e in clipEvents) {
				if (e.trigger == trigger) {
					pending.Add(new Pending { left = e.seconds, method = e.method });
				}
			}
		}

		// Once a frame from the engine, with the scaled frame time.
		internal static void Tick(float deltaTime)
		{
			var due = new List<KeyValuePair<Animator, string>>();
			foreach (var go in new List<GameObject>(Engine.SceneObjects())) {
				if (go == null) {
					continue;
				}
				foreach (var anim in go.GetComponents<Animator>()) {
					if (!anim.isActiveAndEnabled) {
						// A disabled animator starts over from its entry clip when enabled again.
						anim.playing = false;
						anim.pending.Clear();
						continue;
					}
					if (!anim.playing) {
						anim.playing = true;
						anim.Schedule("");
					}
					foreach (var p in anim.pending.ToArray()) {
						p.left -= deltaTime;
						if (p.left <= 0f) {
							anim.pending.Remove(p);
							due.Add(new KeyValuePair<Animator, string>(anim, p.method));
						}
					}
				}
			}
			foreach (var d in due) {
				if (d.Key != null) {
					d.Key.gameObject.SendMessage(d.Value, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}

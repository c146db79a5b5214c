// Stand-in for UnityEngine (engine, 2D physics): LayerMask, Physics2D, Collider2D, BoxCollider2D and Rigidbody2D, plain, for running the scripts without Unity.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly string[] layers = Init();

		static string[] Init()
		{
			var a = new string[32];
			for (int i = 0; i < a.Length; i++) {
				a[i] = i < names.Length ? names[i] : "";
			}
			return a;
		}

		// Stand-in: the player names layers as the project settings do.
		public static void SetName(int layer, string name)
		{
			layers[layer] = name ?? "";
		}

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(layers, layerName);
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < layers.Length ? layers[layer] : "";
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		// The body this collider moves with: on its own object or the nearest parent.
		internal Rigidbody2D Body()
		{
			for (var t = transform; t != null; t = t.parent) {
				var rb = t.GetComponent<Rigidbody2D>();
				if (rb != null) {
					return rb;
				}
			}
			return null;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		// World box (centre and half size) from position, offset and size scaled by the scales up the hierarchy.
		internal void WorldBox(out Vector2 center, out Vector2 half)
		{
			var s = transform.lossyScale;
			float sx = s.x, sy = s.y;
			var p = transform.position;
			center = new Vector2(p.x + offset.x * sx, p.y + offset.y * sy);
			half = new Vector2(System.Math.Abs(size.x * sx) / 2f, System.Math.Abs(size.y * sy) / 2f);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public bool isKinematic;

		Vector2 force;

		// The force acts over the next physics step.
		public void AddForce(Vector2 force)
		{
			this.force = new Vector2(this.force.x + force.x, this.force.y + force.y);
		}

		internal void Step(float dt)
		{
			if (!isKinematic) {
				velocity = new Vector2(
					velocity.x + force.x / mass * dt,
					velocity.y + (force.y / mass - 9.81f * gravityScale) * dt);
			}
			force = new Vector2(0f, 0f);
			var p = transform.position;
			transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
		}
	}

	public static class Physics2D
	{
		static readonly bool[,] ignored = new bool[32, 32];
		static List<Pair> touching = new List<Pair>();

		struct Pair
		{
			public Collider2D a, b;
		}

		class PairComparer : IEqualityComparer<Pair>
		{
			public bool Equals(Pair x, Pair y)
			{
				return (ReferenceEquals(x.a, y.a) && ReferenceEquals(x.b, y.b)) || (ReferenceEquals(x.a, y.b) && ReferenceEquals(x.b, y.a));
			}

			public int GetHashCode(Pair p)
			{
				return RuntimeHelpers.GetHashCode(p.a) ^ RuntimeHelpers.GetHashCode(p.b);
			}
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		internal static void ResetState()
		{
			touching = new List<Pair>();
		}

		// One fixed step: bodies move, then box overlaps send trigger enter, stay and exit.
		internal static void Simulate(float dt)
		{
			var objects = new List<GameObject>(Engine.SceneObjects());
			foreach (var go in objects) {
				if (go != null && go.activeInHierarchy) {
					foreach (var rb in go.GetComponents<Rigidbody2D>()) {
						rb.Step(dt);
					}
				}
			}

			var colliders = new List<BoxCollider2D>();
			foreach (var go in objects) {
				if (go != null && go.activeInHierarchy) {
					foreach (var c in go.GetComponents<BoxCollider2D>()) {
						if (c.enabled) {
							colliders.Add(c);
						}
					}
				}
			}
			var centers = new Vector2[colliders.Count];
			var halves = new Vector2[colliders.Count];
			var bodies = new Rigidbody2D[colliders.Count];
			for (int i = 0; i < colliders.Count; i++) {
				colliders[i].WorldBox(out centers[i], out halves[i]);
				bodies[i] = colliders[i].Body();
			}

			var now = new List<Pair>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					var a = colliders[i];
					var b = colliders[j];
					// As in the engine: at least one side needs a rigidbody, and colliders of one body never meet.
					if ((bodies[i] == null && bodies[j] == null) || ReferenceEquals(bodies[i], bodies[j]) || ReferenceEquals(a.gameObject, b.gameObject)) {
						continue;
					}
					if (ignored[a.gameObject.layer, b.gameObject.layer]) {
						continue;
					}
					if (System.Math.Abs(centers[i].x - centers[j].x) < halves[i].x + halves[j].x
						&& System.Math.Abs(centers[i].y - centers[j].y) < halves[i].y + halves[j].y) {
						now.Add(new Pair { a = a, b = b });
					}
				}
			}

			var comparer = new PairComparer();
			var before = new HashSet<Pair>(touching, comparer);
			var after = new HashSet<Pair>(now, comparer);
			var previous = touching;
			touching = now;
			foreach (var p in previous) {
				if (!after.Contains(p)) {
					SendBoth(p, "OnTriggerExit2D");
				}
			}
			foreach (var p in now) {
				SendBoth(p, before.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			}
		}

		static void SendBoth(Pair p, string message)
		{
			Send(p.a, p.b, message);
			Send(p.b, p.a, message);
		}

		// To the collider's object, and to the object holding its rigidbody when that is a parent.
		static void Send(Collider2D self, Collider2D other, string message)
		{
			if (self == null) {
				return;
			}
			var go = self.gameObject;
			var rb = self.Body();
			go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			if (rb != null && !ReferenceEquals(rb.gameObject, go) && rb.gameObject != null) {
				rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

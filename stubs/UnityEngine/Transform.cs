// Stand-in for UnityEngine (engine): Transform and RectTransform, positions and hierarchy only (no rotation applied), for running the scripts without Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// Plain: rotations are kept but not applied to positions.
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Vector3 lossyScale
		{
			get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.position + Vector3.Scale(parentValue.lossyScale, localPosition); }
			set { localPosition = parentValue == null ? value : Divide(value - parentValue.position, parentValue.lossyScale); }
		}

		static Vector3 Divide(Vector3 v, Vector3 s)
		{
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public Transform parent { get { return parentValue; } set { SetParent(value, true); } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }

		/// <summary>
		/// No check stops a transform from becoming its own ancestor, which Unity refuses; here
		/// such a loop would make position and lossyScale recurse without end.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			var world = position;
			var scale = lossyScale;
			SetParentRaw(p);
			if (worldPositionStays) {
				position = world;
				localScale = parentValue == null ? scale : Divide(scale, parentValue.lossyScale);
			}
			Engine.RefreshTree(gameObject);
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentValue != null)
				parentValue.children.Remove(this);
			parentValue = p;
			if (p != null)
				p.children.Add(this);
		}

		public void Translate(Vector3 translation) { position += translation; }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		// A child by name, or a path of names ("a/b"); inactive children too.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/')) {
				Transform found = null;
				foreach (var c in t.children)
					if (c.name == part) {
						found = c;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Walks a copy of the child list taken at the call, so reparenting inside the loop changes
		/// nothing visited; Unity's enumerator reads the live list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal virtual void CopyLocal(Transform src)
		{
			localPosition = src.localPosition;
			localRotation = src.localRotation;
			localScale = src.localScale;
		}

		// Swaps this for another kind of transform in the same place (AddComponent<RectTransform>).
		internal void ReplaceWith(Transform t)
		{
			t.CopyLocal(this);
			t.owner = owner;
			owner.components[0] = t;
			if (parentValue != null)
				parentValue.children[parentValue.children.IndexOf(this)] = t;
			t.parentValue = parentValue;
			foreach (var c in children) {
				c.parentValue = t;
				t.children.Add(c);
			}
			children.Clear();
			parentValue = null;
			destroyed = true;
		}
	}

	// Anchors at the parent's centre: anchoredPosition is localPosition's x and y, rect is sizeDelta around the pivot.
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		internal override void CopyLocal(Transform src)
		{
			base.CopyLocal(src);
			var r = src as RectTransform;
			if (r != null) {
				sizeDelta = r.sizeDelta;
				pivot = r.pivot;
			}
		}
	}
}

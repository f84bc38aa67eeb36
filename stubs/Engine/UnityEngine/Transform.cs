// Stands in for UnityEngine.Transform: the hierarchy, lookup by name and local/world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Transform hierarchy and local-to-world placement.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentField;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentField) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (parentField != null) parentField.children.Remove(this);
			else Engine.roots.Remove(gameObject);
			parentField = p;
			if (p != null) p.children.Add(this);
			else if (!gameObject.asset) Engine.roots.Add(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root { get { return parentField == null ? this : parentField.root; } }

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// On a placeholder, an index past the end creates blank children up to that index, where
		/// Unity throws.
		/// </summary>
		public Transform GetChild(int index)
		{
			while (gameObject.placeholder && children.Count <= index) Engine.Blank("Child" + children.Count, this);
			return children[index];
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = t.children.Find(c => c.name == part);
				// Blank children are made for missing path parts under a placeholder, where
				// Unity's Find gives null.
				if (next == null && t.gameObject.placeholder) next = Engine.Blank(part, t).transform;
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		internal void SetSiblingIndex(int index)
		{
			parentField.children.Remove(this);
			parentField.children.Insert(index, this);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		Vector3 lossyScale
		{
			get { return parentField == null ? localScale : Vector3.Scale(parentField.lossyScale, localScale); }
		}

		internal Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.position + parentField.rotation * Vector3.Scale(parentField.lossyScale, localPosition); }
			set
			{
				if (parentField == null) { localPosition = value; return; }
				Vector3 v = Quaternion.Inverse(parentField.rotation) * (value - parentField.position), s = parentField.lossyScale;
				localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}
	}
}

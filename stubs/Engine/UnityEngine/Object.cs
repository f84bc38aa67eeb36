// Stands in for UnityEngine.Object: Unity-style null for destroyed objects, Instantiate (deep copy), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates UnityEngine.Object: equality treats destroyed objects as null, and Instantiate
	/// copies a whole GameObject tree, remapping references between the copied objects.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = (object)x == null || x.destroyed, yn = (object)y == null || y.destroyed;
			return xn || yn ? xn == yn : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Clone(original);
			Transform t = o is GameObject g ? g.transform : (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

		public static void Destroy(Object obj) { if (obj != null) Engine.doomed.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.ActiveObjects().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var created = new List<Component>();
			GameObject root = CopyTree(src, map, created);
			root.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			Engine.Enter(root, created);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> created)
		{
			var g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, placeholder = src.placeholder, activeSelf_ = src.activeSelf };
			map[src] = g;
			Transform t = g.transform, st = src.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
				created.Add(n);
			}
			foreach (Transform ch in st.children)
				CopyTree(ch.gameObject, map, created).transform.SetParent(t, false);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
			foreach (FieldInfo f in Engine.SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			// Only Object references, arrays and generic lists are rebuilt; any other reference
			// value is shared between original and copy, whereas Unity's Instantiate gives
			// serializable class fields their own copies.
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) n.Add(CopyValue(e, map));
				return n;
			}
			return v;
		}
	}
}

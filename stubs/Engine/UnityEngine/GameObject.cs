// Stands in for UnityEngine.GameObject: components, active flags, tags, lookup, SendMessage by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's GameObject, with component lists, active flags, parenting through the
	/// transform and SendMessage by reflection; Unity's enum also has RequireReceiver, and
	/// SendMessage and BroadcastMessage here ignore their options argument.
	/// </summary>
	public enum SendMessageOptions { DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool placeholder;
		internal bool keep;
		internal bool asset;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool live)
		{
			this.name = name;
			Attach(new Transform());
			if (live) Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelf_; } }

		public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null ? Engine.InScene(this) : transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (value == activeSelf_) return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Enter(this, new List<Component> { c });
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Component c = components.FirstOrDefault(type.IsInstanceOfType);
			// On a placeholder, a missing concrete component is created and attached when asked
			// for, where Unity's GetComponent gives null.
			if (c == null && placeholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
				c = AddComponent(type);
			return c;
		}

		internal T Own<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
			return found == null && placeholder ? GetComponent<T>() : found;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && Engine.InScene(this)) return;
			list.AddRange(components.OfType<T>());
			foreach (Transform t in transform.children.ToList()) t.gameObject.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Receive(methodName, value); }

		// The message goes to this object or, if nothing here takes it, to the nearest parent that does, as the scene's relay
		// scripts would hand it on (clip events, prefab buttons).
		internal void Relay(string methodName, object value)
		{
			for (Transform t = transform; t != null && !t.gameObject.Receive(methodName, value); t = t.parent) { }
		}

		internal bool Receive(string methodName, object value)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToList())
				{
					if (!(c is MonoBehaviour mb)) continue;
					MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value);
					if (m == null) continue;
					received = true;
					try
					{
						if (m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }) is System.Collections.IEnumerator e) mb.StartCoroutine(e);
					}
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
			return received;
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform t in transform.children.ToList()) t.gameObject.BroadcastMessage(methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			// Matches the whole name only, while Unity's Find also takes a slash-separated path.
			return Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
		}
	}
}

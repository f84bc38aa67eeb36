// Stands in for Unity's player loop; the host drives it. Host-facing API (static, UnityEngine.Engine):
//   string ResourcesRoot: the folder Resources.Load reads (the client's Resources/).
//   void RegisterScene(string name, Action build): build() makes the scene's root objects when it loads; build index = order registered.
//   GameObject SceneObject(string name, params Type[] components): a placeholder root object; Awake runs after build returns.
//   void Frame(): one frame of Step (1/30) seconds.  int Run(int maxFrames, Func<bool> until = null): frames until
//   Application.Quit, until() or maxFrames; returns the frames run.  bool Tap(string path): OnPress/OnClick to the active object
//   at that path (false if none).  bool TypeText(string path, string text): the UIInput there or under it holds text, as typing
//   leaves it.  void KeyUp(KeyCode key): the key is up for the next frame's updates.  A path is an object's last names,
//   `Parent/Child`, each NAME or NAME[N] (the Nth active sibling of that name, from 1); the first active object it fits.
//   string Tree(): the active objects, indented, with their UILabel text.  void Post(Action): main thread.
//   void Reset(): destroys every object, DontDestroyOnLoad ones too, and drops pending work (a fresh start).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every Frame advances time by this fixed 1/30 s, times Time.timeScale, where Unity's
		/// frame time follows the real frame rate.
		/// </summary>
		public const float Step = 1f / 30f;
		public static string ResourcesRoot = "Resources";
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Component> pending = new List<Component>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static readonly List<Type> filling = new List<Type>();
		internal static event Action Ticks, Cleared;
		static bool loading;
		static string sceneToLoad;
		static AsyncOperation sceneOp;
		internal static string activeScene = "";

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		internal static int SceneIndex(string name) { return scenes.Keys.ToList().IndexOf(name); }

		public static GameObject SceneObject(string name, params Type[] components)
		{
			var g = new GameObject(name) { placeholder = true };
			foreach (Type t in components) g.AddComponent(t);
			return g;
		}

		public static void Post(Action action) { posted.Enqueue(action); }

		public static void Reset()
		{
			foreach (GameObject g in roots.ToList()) DestroyNow(g);
			coroutines.Clear();
			doomed.Clear();
			pending.Clear();
			while (posted.TryDequeue(out _)) { }
			Cleared?.Invoke();
			sceneToLoad = null;
			Application.quitting = false;
		}

		public static int Run(int maxFrames, Func<bool> until = null)
		{
			int n = 0;
			while (n < maxFrames && !Application.quitting && (until == null || !until())) { Frame(); n++; }
			return n;
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = Step * Time.timeScale;
			Time.unscaledDeltaTime = Step;
			Time.time += Time.deltaTime;
			while (posted.TryDequeue(out Action a)) Guard(a);
			foreach (MonoBehaviour mb in Live())
				if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
			// Runs once per frame here; Unity calls FixedUpdate as often per frame as its fixed
			// timestep fits the elapsed time, possibly zero times.
			Each("FixedUpdate");
			Each("Update");
			foreach (Coroutine co in coroutines.ToList()) co.Step();
			coroutines.RemoveAll(c => c.done);
			Ticks?.Invoke();
			Each("LateUpdate");
			Input.up = null;
			while (doomed.Count > 0)
			{
				Object[] now = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in now) DestroyNow(o);
			}
			if (sceneToLoad != null) LoadNow();
		}

		public static bool Tap(string path)
		{
			GameObject g = Find(path);
			if (g == null || g.components.OfType<Collider>().Any() && !g.components.OfType<Collider>().Any(c => c.enabled)) return false;
			g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		public static bool TypeText(string path, string text)
		{
			UIInput input = Find(path)?.GetComponentsInChildren<UIInput>().FirstOrDefault();
			if (input == null) return false;
			input.value = text;
			return true;
		}

		public static void KeyUp(KeyCode key) { Input.up = key; }

		static GameObject Find(string path)
		{
			string[] names = path.Split('/');
			return ActiveObjects().FirstOrDefault(g => Fits(g, names, names.Length - 1));
		}

		static bool Fits(GameObject g, string[] names, int i)
		{
			if (i < 0) return true;
			if (g == null) return false;
			string name = names[i];
			int open = name.LastIndexOf('['), n = 0;
			if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out n)) name = name.Substring(0, open);
			if (g.name != name) return false;
			if (n > 0 && (g.transform.parent == null ? roots : g.transform.parent.children.Select(t => t.gameObject)).Where(o => o.name == name && o.activeInHierarchy).ElementAtOrDefault(n - 1) != g) return false;
			return Fits(g.transform.parent?.gameObject, names, i - 1);
		}

		public static string Tree()
		{
			var sb = new StringBuilder();
			foreach (GameObject g in roots.ToList()) Tree(g, 0, sb);
			return sb.ToString();
		}

		static void Tree(GameObject g, int depth, StringBuilder sb)
		{
			if (!g.activeInHierarchy) return;
			sb.Append(' ', depth * 2).Append(g.name);
			foreach (UILabel l in g.components.OfType<UILabel>()) sb.Append(" \"").Append(l.text).Append('"');
			sb.AppendLine();
			foreach (Transform t in g.transform.children.ToList()) Tree(t.gameObject, depth + 1, sb);
		}

		static IEnumerable<MonoBehaviour> Live() { return behaviours.ToList(); }

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabledField && mb.gameObject.activeInHierarchy; }

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started && Live(mb)) Call(mb, method);
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Call(MonoBehaviour mb, string method)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, null);
			if (m == null || m.GetParameters().Length != 0) return;
			try
			{
				// Any message returning an IEnumerator, Update included, runs here as a coroutine;
				// Unity does this for Start but reports an error for an Update that is a
				// coroutine.
				if (m.Invoke(mb, null) is System.Collections.IEnumerator e) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			string key = type.FullName + ":" + name + ":" + value?.GetType().FullName;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				var all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
				found = all.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1) && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
					?? all.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 1 : 0) && (value != null || !m.GetParameters()[0].ParameterType.IsValueType));
			}
			return methods[key] = found;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			// Any value type counts as serializable here, whereas Unity serializes a custom struct
			// only when it is marked [Serializable].
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static bool InScene(GameObject g) { return roots.Contains(g.transform.root.gameObject); }

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			var list = new List<GameObject>();
			foreach (GameObject g in roots.ToList()) Active(g, list);
			return list;
		}

		static void Active(GameObject g, List<GameObject> list)
		{
			if (!g.activeInHierarchy) return;
			list.Add(g);
			foreach (Transform t in g.transform.children.ToList()) Active(t.gameObject, list);
		}

		internal static GameObject Blank(string name, Transform parent)
		{
			var g = new GameObject(name) { placeholder = true };
			if (parent != null) g.transform.SetParent(parent, false);
			return g;
		}

		internal static void Enter(GameObject root, List<Component> created)
		{
			if (!root.asset && root.transform.parent == null && !roots.Contains(root)) roots.Add(root);
			if (loading) { pending.AddRange(created); return; }
			foreach (Component c in created) Wake(c, false);
		}

		static void Wake(Component c, bool enable)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed || !c.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				behaviours.Add(mb);
				if (c.gameObject.placeholder) Fill(c);
				Call(mb, "Awake");
				enable = true;
			}
			if (enable && mb.enabledField && !mb.destroyed && c.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		// Blank placeholders for a placeholder's null fields; references to the game's own scripts stay null (the scripts set them).
		static void Fill(Component c)
		{
			if (filling.Contains(c.GetType())) return;
			filling.Add(c.GetType());
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type ft = f.FieldType;
				if (f.GetValue(c) != null) continue;
				if (ft == typeof(GameObject)) f.SetValue(c, Blank(f.Name, c.transform));
				else if (ft.IsAbstract || typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly != typeof(Engine).Assembly) continue;
				else if (typeof(Component).IsAssignableFrom(ft)) f.SetValue(c, ft == typeof(Transform) ? Blank(f.Name, c.transform).transform : Blank(f.Name, c.transform).AddComponent(ft));
				else if (typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(ft));
				else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType())) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0])) f.SetValue(c, Activator.CreateInstance(ft));
			}
			filling.Remove(c.GetType());
		}

		internal static void ActiveChanged(GameObject g, bool active)
		{
			if (!g.activeInHierarchy && active) return;
			foreach (Component c in g.components.ToList())
			{
				if (active) Wake(c, true);
				else if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabledField) Call(mb, "OnDisable");
					coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
				}
			}
			foreach (Transform t in g.transform.children.ToList())
				if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, active);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject g)
			{
				bool active = g.activeInHierarchy;
				foreach (Transform t in g.transform.children.ToList()) DestroyNow(t.gameObject);
				foreach (Component c in g.components.ToList()) Gone(c, active);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				roots.Remove(g);
				g.transform.destroyed = true;
			}
			else if (obj is Component c && !(c is Transform))
			{
				Gone(c, c.gameObject.activeInHierarchy);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		static void Gone(Component c, bool active)
		{
			if (c is MonoBehaviour mb && mb.awoken)
			{
				if (active && mb.enabledField) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
				coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		internal static AsyncOperation LoadScene(string name)
		{
			sceneToLoad = name;
			return sceneOp = new AsyncOperation();
		}

		static void LoadNow()
		{
			string name = sceneToLoad;
			AsyncOperation op = sceneOp;
			sceneToLoad = null;
			// The current scene's roots go before the build is looked up, so an unregistered name
			// leaves only kept objects; Unity reports such a name at the LoadScene call and keeps
			// the current scene.
			foreach (GameObject g in roots.ToList())
				if (!g.keep) DestroyNow(g);
			activeScene = name;
			loading = true;
			try
			{
				if (scenes.TryGetValue(name, out Action build)) build();
				else Debug.LogError("Scene '" + name + "' couldn't be loaded: not registered.");
			}
			finally { loading = false; }
			foreach (Component c in pending.ToList()) Wake(c, false);
			pending.Clear();
			op.isDone = true;
		}
	}
}

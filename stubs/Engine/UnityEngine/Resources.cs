// Stands in for Unity's Resources (text files under Engine.ResourcesRoot; <path>.prefab lists component classes,
// `tag NAME`, `CHILD > METHOD` lines (a button child whose click sends METHOD to the prefab, or to its nearest parent
// that takes it) and `A/B` lines (a child path the code indexes), `CLASS off` (a component it holds disabled), `PATH = TEXT`
// (a label's text), `PATH : CLASS` (a component on a child); anything else is missing art: a blank placeholder) and SceneManagement (scenes the host registered).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's Resources by reading text files under Engine.ResourcesRoot, caching each
	/// result by path and requested type.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			if (!cache.TryGetValue(key, out Object o)) cache[key] = o = Read(path, systemTypeInstance);
			return o;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Engine.ResourcesRoot, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).Select(f => Path.ChangeExtension(f, null).Substring(Engine.ResourcesRoot.Length).TrimStart('/', '\\'))
				.Distinct().Select(p => Load(p.Replace('\\', '/'), typeof(T)) as T).Where(a => a != null).ToArray();
		}

		/// <summary>
		/// Reports done at once and unloads nothing, unlike Unity's asynchronous unload.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		static Object Read(string path, Type type)
		{
			string file = Path.Combine(Engine.ResourcesRoot, path);
			string dir = Path.GetDirectoryName(file);
			if (File.Exists(file + ".prefab")) return Asset(Path.GetFileName(path), File.ReadAllLines(file + ".prefab"), type);
			string data = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
			if (data != null)
			{
				if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
				return new TextAsset(File.ReadAllText(data)) { name = Path.GetFileName(path) };
			}
			if (type == typeof(TextAsset)) return null;
			// Where no file exists, a blank placeholder is returned, or for other concrete types a
			// fresh instance, where Unity's Load gives null.
			if (type == typeof(Object) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return Asset(Path.GetFileName(path), new string[0], type);
			return type.IsAbstract ? null : (Object)Activator.CreateInstance(type, true);
		}

		static Object Asset(string name, string[] classes, Type type)
		{
			var g = new GameObject(name, false) { placeholder = true, asset = true };
			foreach (string line in classes.Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				if (line.StartsWith("tag ")) { g.tag = line.Substring(4); continue; }
				if (line.Contains(" = ")) { string[] kv = line.Split(" = ", 2); g.transform.Find(kv[0]).gameObject.Attach(new UILabel { text = kv[1] }); continue; }
				string cls = line.Split(' ')[0];
				GameObject holder = g;
				if (line.Contains(" : ")) { string[] pc = line.Split(" : ", 2); holder = g.transform.Find(pc[0]).gameObject; cls = pc[1]; }
				else if (line.Contains('/')) { g.transform.Find(line); continue; }
				if (line.Contains(" > "))
				{
					string[] button = line.Split(" > ");
					var child = new GameObject(button[0], false) { placeholder = true };
					child.transform.SetParent(g.transform, false);
					var message = new UIButtonMessage { target = g, functionName = button[1] };
					child.Attach(message);
					continue;
				}
				Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(cls)).FirstOrDefault(x => x != null);
				if (t == null) Debug.LogError("Prefab '" + name + "': no class " + line);
				else holder.Attach((Component)Activator.CreateInstance(t, true));
				if (line.EndsWith(" off")) ((Behaviour)holder.components.Last()).enabledField = false;
			}
			return typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : g;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public int buildIndex { get { return Engine.SceneIndex(name); } }
	}

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadScene(sceneName); }

		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}

/*
 * Loads assets by path with a per-path cache, trying each downloaded bundle first and falling back
 * to Resources, and instantiates them; the singleton is found or created on first access and
 * survives scene loads.
 */
using System.Collections.Generic;
using UnityEngine;

// 받은 에셋번들(AssetBundleManager_PD)에서 먼저, 없으면 Resources 에서 읽는다.
public class ObjectLoader : MonoBehaviour
{
	private static ObjectLoader _instance;
	public static ObjectLoader Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(ObjectLoader)) as ObjectLoader;
				if (!_instance)
				{
					GameObject go = new GameObject();
					go.name = "ObjectLoader";
					_instance = go.AddComponent(typeof(ObjectLoader)) as ObjectLoader;
				}
			}
			return _instance;
		}
	}

	private Dictionary<string, Object> dicObject = new Dictionary<string, Object>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public Object Load(string _path)
	{
		Object obj;
		// A cached entry whose object has been destroyed compares equal to null, so it is loaded
		// again.
		if (dicObject.TryGetValue(_path, out obj) && obj != null)
			return obj;

		foreach (string bundle in AssetBundleManager_PD.Instance.dicAssetBundle.Keys)
		{
			obj = AssetBundleManager_PD.Instance.LoadAssetBundle(bundle, _path);
			if (obj != null)
				break;
		}
		if (obj == null)
			obj = Resources.Load(_path);

		// A miss is cached as null too, so the next call searches again.
		dicObject[_path] = obj;
		return obj;
	}

	public Object Load(string _bundle, string _name)
	{
		Object obj = AssetBundleManager_PD.Instance.LoadAssetBundle(_bundle, _name);
		// This overload skips the cache; the Resources path joins bundle and name with a slash.
		return obj != null ? obj : Resources.Load(_bundle + "/" + _name);
	}

	public GameObject MakeGO(string _path)
	{
		return Make(Load(_path));
	}

	public GameObject MakeGO(string _bundle, string _name)
	{
		return Make(Load(_bundle, _name));
	}

	GameObject Make(Object _obj)
	{
		return _obj == null ? null : Instantiate(_obj) as GameObject;
	}

	public void Unload(GameObject _go)
	{
		Destroy(_go);
	}

	public void ClearObjectLoader()
	{
		dicObject.Clear();
	}
}

/*
 * Looks up child objects by name once and caches them, including names that aren't found, which
 * are stored as null. The typed getters call GetComponent on the cached object. InitComponent
 * empties the cache so the next lookups search the hierarchy again.
 */
using System.Collections.Generic;
using UnityEngine;

// 프리팹 안의 오브젝트를 이름으로 찾아 두고 꺼내 쓴다.
public class UtilComponent : MonoBehaviour
{
	private Dictionary<string, GameObject> dicGO = new Dictionary<string, GameObject>();

	public void InitComponent()
	{
		dicGO.Clear();
	}

	public GameObject GetGameObject(string _name)
	{
		GameObject go;
		if (!dicGO.TryGetValue(_name, out go))
		{
			go = Util.FindChildRecursive(gameObject, _name);
			dicGO[_name] = go;
		}
		return go;
	}

	public UILabel GetLabel(string _name)
	{
		return GetGameObject(_name).GetComponent<UILabel>();
	}

	public UISprite GetSprite(string _name)
	{
		return GetGameObject(_name).GetComponent<UISprite>();
	}

	public UIButton GetButton(string _name)
	{
		return GetGameObject(_name).GetComponent<UIButton>();
	}

	public UIGrid GetGrid(string _name)
	{
		return GetGameObject(_name).GetComponent<UIGrid>();
	}
}

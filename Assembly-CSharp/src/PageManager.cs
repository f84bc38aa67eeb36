/*
 * Caches one object per page name in dicPage and keeps the open pages in lsPage as a stack, whose
 * last entry is the top page. Opening moves a page to the top even if it is already open, sets its
 * sorting order from its stack position and sends it its data. Closing removes the page from the
 * stack, calls its Close and its close delegate, then lets the new top page refresh with the
 * closed page's name.
 */
using System.Collections.Generic;
using UnityEngine;

// 페이지는 Resources/Page/<이름> 프리팹. 처음 쓸 때 만들어 두고(꺼진 채) 다시 쓴다.
// 열 때: Open(열린 수) -> SetPageDele -> SetPageData 를 SendMessage 로 보낸다. 닫을 때 DelegateClose 를 부른다.
public class PageManager : MonoBehaviour
{
	private static PageManager _instance;
	public static PageManager Instance
	{
		get
		{
			if (!_instance)
			{
				// Found in the scene on first access, or created on a new GameObject if none
				// exists.
				_instance = FindObjectOfType(typeof(PageManager)) as PageManager;
				if (!_instance)
				{
					GameObject go = new GameObject();
					go.name = "PageManager";
					_instance = go.AddComponent(typeof(PageManager)) as PageManager;
				}
			}
			return _instance;
		}
	}

	private const string PAGE_PATH = "Page/";

	private class OpenedPage
	{
		public string name;
		public GameObject go;
		public DelegateClose dele;
	}

	private Dictionary<string, GameObject> dicPage = new Dictionary<string, GameObject>();
	private List<OpenedPage> lsPage = new List<OpenedPage>();

	/// <summary>
	/// Sorting order is baseCount + stack size × basePer; for example, the third open page gets 50
	/// + 3 × 100 = 350.
	/// </summary>
	private int baseCount = 50;
	private int basePer = 100;

	public int pageCount
	{
		get { return lsPage.Count; }
	}

	public void OpenPage(string _name, string _data, DelegateClose _dele = null)
	{
		OpenPageParam<string>(_name, _data, _dele);
	}

	public void OpenPageParam<T>(string _name, T _data, DelegateClose _dele = null)
	{
		Open(_name, _dele).SendMessage("SetPageData", _data, SendMessageOptions.DontRequireReceiver);
	}

	public void OpenPageParamDele<T>(string _name, T _data, DeleGenericNoParam _dele, DelegateClose _close = null)
	{
		GameObject go = Open(_name, _close);
		go.SendMessage("SetPageDele", _dele, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("SetPageData", _data, SendMessageOptions.DontRequireReceiver);
	}

	public void OpenPageParamDele<T, U>(string _name, T _data, DeleGenericOneParam<U> _dele, DelegateClose _close = null)
	{
		GameObject go = Open(_name, _close);
		go.SendMessage("SetPageDele", _dele, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("SetPageData", _data, SendMessageOptions.DontRequireReceiver);
	}

	private GameObject Open(string _name, DelegateClose _dele)
	{
		GameObject go = GetPageGameObject(_name);
		// Reopening an open page moves it to the top and replaces its close delegate; the old
		// delegate is never called.
		lsPage.RemoveAll(p => p.name == _name);
		lsPage.Add(new OpenedPage { name = _name, go = go, dele = _dele });

		go.SetActive(true);
		// Every page prefab needs a PageController. The order is set before the Open message so
		// the page already has its layer.
		go.GetComponent<PageController>().SetPageSortingOrder(baseCount + lsPage.Count * basePer);
		// Open receives the stack size after the add, for example 1 for the only open page.
		go.SendMessage("Open", lsPage.Count, SendMessageOptions.DontRequireReceiver);
		return go;
	}

	public void ClosePage(string _name)
	{
		// Closing a name that is not open does nothing. A closed page stays cached in dicPage for
		// reuse.
		OpenedPage page = lsPage.Find(p => p.name == _name);
		if (page == null)
			return;

		lsPage.Remove(page);
		page.go.GetComponent<PageController>().Close();
		if (page.dele != null)
			page.dele();

		// The refresh goes to the new top page after the close delegate has run.
		if (lsPage.Count > 0)
			lsPage[lsPage.Count - 1].go.GetComponent<PageController>().PageRefresh(_name);
	}

	public void AllClose()
	{
		// Closes from the top down; each ClosePage removes one entry, so the loop ends when
		// nothing is open.
		while (lsPage.Count > 0)
			ClosePage(lsPage[lsPage.Count - 1].name);
	}

	public GameObject GetPageGameObject(string _name)
	{
		GameObject go = GetPageGameObject_EmptyNull(_name);
		if (go == null)
		{
			go = ObjectLoader.Instance.MakeGO(PAGE_PATH + _name);
			// The object is named after the page so that page scripts can close themselves with
			// their own name.
			go.name = _name;
			Util.AttachTransform(go, transform);
			go.SetActive(false);
			dicPage[_name] = go;
		}
		return go;
	}

	public GameObject GetPageGameObject_EmptyNull(string _name)
	{
		GameObject go;
		// Returns null for a page never created.
		dicPage.TryGetValue(_name, out go);
		return go;
	}

	public string GetCurrentPageName()
	{
		return lsPage.Count > 0 ? lsPage[lsPage.Count - 1].name : string.Empty;
	}

	public GameObject GetCurrentPageGameObject()
	{
		return lsPage.Count > 0 ? lsPage[lsPage.Count - 1].go : null;
	}
}

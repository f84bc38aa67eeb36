using UnityEngine;

// 페이지(팝업) 프리팹의 컨트롤러 베이스. PageManager 가 Open/Close 를 부르고 SetPageData/SetPageDele 를 보낸다.
public class PageController : MonoBehaviour
{
	// 열린 페이지 중 몇 번째인지 (1부터)
	public int PageCount;

	protected bool isGameOverPage;

	protected int baseCount = 50;
	protected int basePer = 100;

	protected virtual void Awake()
	{
	}

	protected virtual void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public virtual void Close()
	{
		gameObject.SetActive(false);
	}

	// 위에 있던 페이지(_name)가 닫혔을 때
	public virtual void PageRefresh(string _name)
	{
	}

	public virtual void Recv_Error(int _rt)
	{
	}

	public void SetPageSortingOrder(int _order)
	{
		UIPanel panel = GetComponent<UIPanel>();
		panel.depth = _order;
		panel.sortingOrder = _order;
	}
}

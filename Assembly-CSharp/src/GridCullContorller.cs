using UnityEngine;

/// <summary>
/// 스크롤 그리드의 줄 중 스크롤 패널에 보이는 줄(앞뒤 한 줄씩 여유)만 켜 둔다.
/// </summary>
public class GridCullContorller : MonoBehaviour
{
	public int viewCount = 6;

	public void SetCull()
	{
		UIPanel panel = transform.parent == null ? null : transform.parent.GetComponent<UIPanel>();
		float scroll = panel == null ? 0f : -panel.clipOffset.y;
		int first = Mathf.FloorToInt(scroll / GetComponent<UIGrid>().cellHeight) - 1;
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(i >= first && i <= first + viewCount + 1);
		}
	}
}

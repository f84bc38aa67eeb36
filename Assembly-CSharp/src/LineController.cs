/*
 * Stretches a child line sprite from this point to its next sibling, treating sibling order as
 * point order and hiding the line after the last or an inactive sibling.
 */
using System;
using UnityEngine;

/// <summary>
/// 그래프의 점 하나에 붙어, 그 점에서 다음(켜진) 점까지 선 스프라이트를 늘여 잇는다.
/// </summary>
public class LineController : MonoBehaviour
{
	public void SetSortOrder(int _order)
	{
		GetLine().GetComponent<UIPanel>().sortingOrder = _order;
	}

	public void DrawLine()
	{
		UISprite line = GetLine();
		Transform parent = transform.parent;
		int i = 0;
		while (parent.GetChild(i) != transform)
			i++;

		if (i + 1 >= parent.childCount || !parent.GetChild(i + 1).gameObject.activeSelf)
		{
			line.gameObject.SetActive(false);
			return;
		}

		line.gameObject.SetActive(true);
		Vector3 d = parent.GetChild(i + 1).localPosition - transform.localPosition;
		// An offset of (30, 40) gives width 50, midpoint (15, 20) and about 53 degrees.
		line.width = (int)Math.Sqrt(d.x * d.x + d.y * d.y);
		line.transform.localPosition = d * 0.5f;
		line.transform.localRotation = Quaternion.Euler(0f, 0f, (float)Math.Atan2(d.y, d.x) * Mathf.Rad2Deg);
	}

	private UISprite GetLine()
	{
		return Util.FindChildRecursive(gameObject, "Sprite_Line").GetComponent<UISprite>();
	}
}

/*
 * Shows and hides a fading black overlay with a collider, stacking its panel above a given page
 * level.
 */
using UnityEngine;

public class BlackController : MonoBehaviour
{
	private BoxCollider bc;
	private TweenAlpha ta;

	private UIPanel panel;

	private int baseCount = 50;
	private int basePer = 100;

	private void Awake()
	{
		bc = GetComponentInChildren<BoxCollider>();
		ta = GetComponentInChildren<TweenAlpha>();

		panel = GetComponent<UIPanel>();
	}

	private void OpenBlack(int pageCount)
	{
		if (null != panel)
		{
			// Depth rises by 100 per page on a base of 50. For example, pageCount 2 gives 50 + 200
			// = 250 for both depth and sortingOrder.
			panel.depth = baseCount + (pageCount * basePer);
			panel.sortingOrder = baseCount + (pageCount * basePer);
		}

		bc.enabled = true;
		ta.enabled = true;
		ta.PlayForward();
	}

	private void CloseBlack(int pageCount)
	{
		bc.enabled = false;
		ta.PlayReverse();
	}
}

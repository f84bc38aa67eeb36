/*
 * Plays a named legend-skill animation and keeps a callback that OnAnim_Legend_Skill_Use runs. The
 * page closes when any page animation completes, and Close resets the animator to idle.
 */
using UnityEngine;

public class PageController_Ingame_Skill_Legend : PageController
{
	private Animator anim;
	private UIPanel panel_sub;
	private DeleGenericNoParam dele_fire;

	protected override void Awake()
	{
		base.Awake();
		anim = base.GetComponentInChildren<Animator>();
		panel_sub = Util.FindChildRecursive(base.gameObject, "panel_sub").GetComponent<UIPanel>();
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		// Each opening raises panel_sub to depth and sorting order 6.
		panel_sub.depth = 6;
		panel_sub.sortingOrder = 6;
	}

	public override void Close()
	{
		base.Close();
		anim.Play("skill_legend_idle", 0, 0f);
	}

	private void SetPageData(string _result)
	{
	}

	public void PlayLegendSkill(string _animName, DeleGenericNoParam _dele)
	{
		dele_fire = _dele;
		anim.Play(_animName, 0, 0f);
	}

	private void OnAnim_Legend_Skill_Use()
	{
		dele_fire.Invoke();
	}

	private void OnCompleteAnimPage(string _name)
	{
		PageManager.Instance.ClosePage(base.gameObject.name);
	}
}

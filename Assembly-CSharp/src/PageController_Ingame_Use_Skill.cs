/*
 * Counts down a skill-use timer: each finished rotation tween lowers the count, updates the label
 * and restarts the tween, and the page closes once the count drops below zero. Cancel runs the
 * stored cancel callback once before closing, and Close stops the timer sound and drops the
 * callback.
 */
using UnityEngine;

public class PageController_Ingame_Use_Skill : PageController
{
	private DeleGenericNoParam deleSkillCancel;

	private TweenRotation twRotation;

	private int sec;

	private UILabel lbSec;

	protected override void Awake()
	{
		base.Awake();
		EventDelegate item = new EventDelegate(this, "OnClickCancel");
		Util.FindChildRecursive(base.gameObject, "Button_Cancel").GetComponent<UIButton>().onClick.Add(item);
		lbSec = Util.FindChildRecursive(base.gameObject, "Label_TurnNum").GetComponent<UILabel>();
		twRotation = Util.FindChildRecursive(base.gameObject, "dummy_timer").GetComponent<TweenRotation>();
		item = new EventDelegate(this, "OnFinishedRotation");
		twRotation.onFinished.Add(item);
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		base.Close();
		SoundManager.Instance.PlayEffectTimer_Off();
		deleSkillCancel = null;
	}

	private void SetPageData(int _sec)
	{
		SetDisplay(_sec);
	}

	private void SetPageDele(DeleGenericNoParam _dele)
	{
		deleSkillCancel = _dele;
	}

	private void SetDisplay(int _sec)
	{
		sec = _sec;
		lbSec.text = sec.ToString();
		twRotation.ResetToBeginning();
		twRotation.PlayForward();
	}

	private void OnFinishedRotation()
	{
		// Worked example: starting at 3, the label shows 2, 1, 0, then the page closes on the next
		// tick; the warning sound is requested at 2, 1 and 0.
		sec--;
		if (sec < 0)
		{
			PageManager.Instance.ClosePage(base.gameObject.name);
		}
		else
		{
			lbSec.text = sec.ToString();
			twRotation.ResetToBeginning();
			twRotation.PlayForward();
		}
		if (sec >= 0 && sec < 3)
		{
			SoundManager.Instance.PlayEffectTimer_On("EF_1068");
		}
	}

	private void OnClickCancel()
	{
		if (deleSkillCancel != null)
		{
			deleSkillCancel.Invoke();
			deleSkillCancel = null;
		}
		PageManager.Instance.ClosePage(base.gameObject.name);
	}
}

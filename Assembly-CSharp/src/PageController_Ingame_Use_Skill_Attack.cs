/*
 * Asks whether to attack during a siege-war prompt under a countdown that closes the page once it
 * drops below zero. Attack passes true and Turn End passes false to the stored callback, once,
 * before closing. A notice carrying tutorial data closes the tutorial popup and points the
 * tutorial guide at the Attack button; Close turns that guide off and stops the timer sound.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class PageController_Ingame_Use_Skill_Attack : PageController
{
	private DeleGenericOneParam<bool> deleBattle;

	private TweenRotation twRotation;

	private int sec;

	private UILabel lbSec;

	protected override void Awake()
	{
		base.Awake();
		lbSec = Util.FindChildRecursive(base.gameObject, "Label_TurnNum").GetComponent<UILabel>();
		twRotation = Util.FindChildRecursive(base.gameObject, "dummy_timer").GetComponent<TweenRotation>();
		EventDelegate item = new EventDelegate(this, "OnFinishedRotation");
		twRotation.onFinished.Add(item);
		item = new EventDelegate(this, "OnClickYes");
		Util.FindChildRecursive(base.gameObject, "Button_Attack").GetComponent<UIButton>().onClick.Add(item);
		item = new EventDelegate(this, "OnClickNo");
		Util.FindChildRecursive(base.gameObject, "Button_TurnEnd").GetComponent<UIButton>().onClick.Add(item);
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}

	public override void Close()
	{
		if (null != GameGUIManager.Instance.tutorial)
		{
			GameGUIManager.Instance.tutorial.SetTutorialOff();
		}
		SoundManager.Instance.PlayEffectTimer_Off();
		base.Close();
	}

	private void SetPageData(string _result)
	{
	}

	private void SetPageData(Notice_SiegeWarAsk _notice)
	{
		SetDisplay(_notice.timeout);
		if (_notice.tuto != null)
		{
			PageManager.Instance.ClosePage("Popup_Tutorial");
			if (null != GameGUIManager.Instance.tutorial)
			{
				GameGUIManager.Instance.tutorial.SetTutorialOn(Util.FindChildRecursive(base.gameObject, "Button_Attack"), null);
			}
		}
	}

	private void SetDisplay(int _sec)
	{
		sec = _sec;
		lbSec.text = sec.ToString();
		twRotation.ResetToBeginning();
		twRotation.PlayForward();
	}

	private void SetPageDele(DeleGenericOneParam<bool> _dele)
	{
		deleBattle = _dele;
	}

	public override void PageRefresh(string _name)
	{
	}

	private void OnFinishedRotation()
	{
		// Same countdown as the skill-use page: from timeout 2 the label shows 1, 0, then the page
		// closes, with the warning sound at 1 and 0.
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

	private void OnClickYes()
	{
		// Clearing the callback means a later Turn End click cannot send a second answer.
		if (deleBattle != null)
		{
			deleBattle.Invoke(true);
			deleBattle = null;
		}
		PageManager.Instance.ClosePage(base.gameObject.name);
	}

	private void OnClickNo()
	{
		if (deleBattle != null)
		{
			deleBattle.Invoke(false);
			deleBattle = null;
		}
		PageManager.Instance.ClosePage(base.gameObject.name);
	}
}

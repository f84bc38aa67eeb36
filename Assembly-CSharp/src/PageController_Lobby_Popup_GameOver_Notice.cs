/*
 * Shows the end-of-game result popup in two animation stages. SetPageData stores the
 * Notice_EndGame and plays a result text clip on layer 0 (draw, KO, win or lose) with its sounds.
 * When that clip ends, OnCompleteAnimPage calls PlayCondition, which plays a clip on layer 1 for a
 * KO, a give-up or the fort count. If GameGUIManager.FinishCaptainFight is true, finishing the KO
 * condition or finish clip leads on to the winner-hide and finish-blow sequences; otherwise the
 * popup closes after the condition clip. The stored notice is read by every later step, so
 * SetPageData must run before any completion callback or skip.
 */
using System;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class PageController_Lobby_Popup_GameOver_Notice : PageController
{
	protected override void Awake()
	{
		base.Awake();
		// Layer 0 of this animator carries the result text and layer 1 the condition, so the two
		// clips do not replace each other.
		this.anim = base.GetComponentInChildren<Animator>();
		this.panel_sub = Util.FindChildRecursive(base.gameObject, "panel_sub").GetComponent<UIPanel>();
		// NGUI's EventDelegate binds by method name, so renaming OnClickSkip silently breaks the
		// skip button.
		EventDelegate eventDelegate = new EventDelegate(this, "OnClickSkip");
		Util.FindChildRecursive(base.gameObject, "Sprite_Skip").GetComponent<UIButton>().onClick.Add(eventDelegate);
	}

	protected override void Open(int _pageCount)
	{
		this.PageCount = _pageCount;
		this.panel_sub.gameObject.SetActive(false);
		this.panel_sub.depth = 6;
		this.panel_sub.sortingOrder = 6;
		// Detaching makes panel_sub a root object that no longer follows the page's active state,
		// which is why each Open hides it again first.
		this.panel_sub.transform.parent = null;
	}

	public override void Close()
	{
		base.Close();
	}

	private void SetPageData(string _result)
	{
	}

	private void SetPageData(Notice_EndGame _notice)
	{
		this.notice = _notice;
		// A draw is checked before the winner, so the winner uid is ignored for draws.
		if (_notice.bDraw)
		{
			this.anim.Play("game_end_text_draw", 0, 0f);
			SoundManager.Instance.PlayEffect_ID("EF_42", false);
			SoundManager.Instance.PlayEffect_ID("EF_192", false);
			return;
		}
		// Compares the notice's winner with the local account uid; every other uid takes the
		// losing branch below.
		if (_notice.winner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
		{
			if (this.notice.endInfo.ko > 0)
			{
				this.anim.Play("game_end_text_ko", 0, 0f);
			}
			else
			{
				this.anim.Play("game_end_text_win", 0, 0f);
			}
			SoundManager.Instance.PlayEffect_ID("EF_42", false);
			SoundManager.Instance.PlayEffect_ID("EF_190", false);
			// The local win counter goes up once for each SetPageData call that carries a winning
			// notice.
			MonoSingleton<MyUserData>.instance.wins += 1;
			return;
		}
		// The KO text clip is shared by winner and loser; only the sounds differ.
		if (this.notice.endInfo.ko > 0)
		{
			this.anim.Play("game_end_text_ko", 0, 0f);
		}
		else
		{
			this.anim.Play("game_end_text_lose", 0, 0f);
		}
		SoundManager.Instance.PlayEffect_ID("EF_43", false);
		SoundManager.Instance.PlayEffect_ID("EF_191", false);
	}

	private void PlayCondition()
	{
		// The priority is KO, then give-up, then fort count, so a KO game with a give-up count
		// still shows the KO condition.
		if (this.notice.endInfo.ko > 0)
		{
			this.anim.SetBool("finish", GameGUIManager.Instance.FinishCaptainFight);
			this.anim.Play("game_end_condition_ko", 1, 0f);
			return;
		}
		if (this.notice.endInfo.giveup > 0)
		{
			this.anim.Play("game_end_condition_pass", 1, 0f);
			return;
		}
		// Counts stay 0 when the list is null or has no node for a side. Each non-local node
		// overwrites otherFortCnt, so the last one wins. Example: nodes {me,3} and {other,2} give
		// blue labels 3, red labels 2 and the blue clip.
		int myFortCnt = 0;
		int otherFortCnt = 0;
		if (this.notice.fort_list != null)
		{
			foreach (Notice_EndGame.FortNode fortNode in this.notice.fort_list)
			{
				if (fortNode.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
				{
					myFortCnt = fortNode.cnt;
				}
				else
				{
					otherFortCnt = fortNode.cnt;
				}
			}
		}
		// The R labels show the opponent's count and the B labels the local player's, three labels
		// for each side.
		Util.FindChildRecursive(base.gameObject, "Label_Building_R").GetComponent<UILabel>().text = otherFortCnt.ToString();
		Util.FindChildRecursive(base.gameObject, "Label_Building_R02").GetComponent<UILabel>().text = otherFortCnt.ToString();
		Util.FindChildRecursive(base.gameObject, "Label_Building_RW").GetComponent<UILabel>().text = otherFortCnt.ToString();
		Util.FindChildRecursive(base.gameObject, "Label_Building_B").GetComponent<UILabel>().text = myFortCnt.ToString();
		Util.FindChildRecursive(base.gameObject, "Label_Building_B02").GetComponent<UILabel>().text = myFortCnt.ToString();
		Util.FindChildRecursive(base.gameObject, "Label_Building_BW").GetComponent<UILabel>().text = myFortCnt.ToString();
		// Equal counts, including 0 and 0 from a null list, play the "both" clip.
		if (myFortCnt == otherFortCnt)
		{
			this.anim.Play("game_end_condition_building_both", 1, 0f);
			return;
		}
		if (myFortCnt > otherFortCnt)
		{
			this.anim.Play("game_end_condition_building_blue", 1, 0f);
			return;
		}
		if (myFortCnt < otherFortCnt)
		{
			this.anim.Play("game_end_condition_building_red", 1, 0f);
			return;
		}
	}

	private void PlayWinnerHide()
	{
		// panel_sub was hidden by Open and is shown only here, during the winner-hide stage.
		this.panel_sub.gameObject.SetActive(true);
		GameGUIManager.Instance.WinnerHide(this.notice.winner);
	}

	private void PlayFinishBlow()
	{
		GameGUIManager.Instance.FinishBlowPlay(this.notice.winner);
	}

	private void OnCompleteFinishBlow()
	{
		this.OnClickClose();
	}

	private void OnCompleteAnimPage(string _name)
	{
		// The four text clips always move on to the condition stage, and these checks come before
		// the FinishCaptainFight test so that they do.
		if (_name.Equals("game_end_text_draw"))
		{
			this.PlayCondition();
			return;
		}
		if (_name.Equals("game_end_text_lose"))
		{
			this.PlayCondition();
			return;
		}
		if (_name.Equals("game_end_text_win"))
		{
			this.PlayCondition();
			return;
		}
		if (_name.Equals("game_end_text_ko"))
		{
			this.PlayCondition();
			return;
		}
		// Without a captain fight, any clip after the text stage closes the popup.
		if (!GameGUIManager.Instance.FinishCaptainFight)
		{
			this.OnClickClose();
			return;
		}
		if (_name.Equals("game_end_condition_ko"))
		{
			this.PlayWinnerHide();
			return;
		}
		if (_name.Equals("game_end_text_finish"))
		{
			this.PlayFinishBlow();
			return;
		}
		this.OnClickClose();
	}

	private void OnClickClose()
	{
		// base.name matches the key PageManager uses, because it renames each page object to its
		// page name on creation.
		PageManager.Instance.ClosePage(base.name);
	}

	private void OnClickSkip()
	{
		if (GameGUIManager.Instance.FinishCaptainFight)
		{
			// Clears the queued effects, then skips both captain-fight sequences for the winner
			// before closing.
			SoundManager.Instance.SFXClear();
			GameGUIManager.Instance.FinshedBlow_Skip(this.notice.winner);
			GameGUIManager.Instance.WinnerHIde_Skip(this.notice.winner);
			this.OnClickClose();
			return;
		}
		this.OnClickClose();
	}

	private Animator anim;

	private Notice_EndGame notice;

	private UIPanel panel_sub;
}

/*
 * Plays a warp. It hides the UI, locks and idles the buttons, then runs the start and arrive
 * animations to totile for the mover's side. It shows the captain title for a local warp, then
 * plays the sub-notices, combo updates and demolitions, unlocks the buttons and reports
 * completion, each step starting from the previous callback.
 */
using DLL_Common;
using DLL_Common.Protocol.GameRoom;
using DLL_DataTables;
using DLL_DataTables.Land;
using UnityEngine;

public class Actor_Notice_WarpMoving : Actor
{
	private Notice_WarpMoving notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_WarpMoving;
		PlayActor();
	}

	protected override void PlayActor()
	{
		InGameManager.Instance.AllHide_UI();
		GameGUIManager.Instance.AllButtonCancle();

		GameGUIManager.Instance.LockButtons();
		GameGUIManager.Instance.buttonManager.All_SIdle();

		// The mover is checked against the local account at each of the start, arrive and title
		// steps.
		if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			InGameManager.Instance.WarpStart_Me(CompleteFreeMoveStart);
		}
		else
		{
			InGameManager.Instance.WarpStart_Other(CompleteFreeMoveStart);
		}
	}

	void CompleteFreeMoveStart()
	{
		// 무료 이동
		if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			InGameManager.Instance.WarpArrive_Me(notice.totile, CompleteFreeMoveArrive);
		}
		else
		{
			InGameManager.Instance.WarpArrive_Other(notice.totile, CompleteFreeMoveArrive);
		}
	}

	void CompleteFreeMoveArrive()
	{
		// The captain title appears only after a local warp.
		if (notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.ShowCaptainMeTitle();
		}

		GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNoti);
	}

	void CompleteSubNoti()
	{
		// 콤보 표시
		GameNotificationManager.Instance.SubNotification(notice.fortcomboupdatelist, CompleteComboNotification);
	}

	void CompleteComboNotification()
	{
		// 파괴 랜드마크
		GameNotificationManager.Instance.SubNotification(notice.demolish_list, CompleteDemolishNotification);
	}

	void CompleteDemolishNotification()
	{
		GameGUIManager.Instance.UnLockButtons();	//UI 잠금 해제
		// Restores the buttons locked when the warp started.
		GameGUIManager.Instance.buttonManager.All_Idle_Able();

		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

/*
 * Sets up a captain duel. It locks and idles the UI, moves both captains, readies the dice with
 * this notice once the offencer's move finishes, and then reports completion.
 */
using DLL_Common;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class Actor_Notice_RollCombatDiceForCaptainCombatAsk : Actor
{
	Notice_RollCombatDiceForCaptainCombatAsk notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_RollCombatDiceForCaptainCombatAsk;
		PlayActor();
	}

	protected override void PlayActor()
	{
		// 캡틴 이동
		GameGUIManager.Instance.SetSkillRangeOff();
		GameGUIManager.Instance.AllButtonCancle();
		GameGUIManager.Instance.LockButtons();
		GameGUIManager.Instance.buttonManager.All_SIdle();

		// Both captains move, but only the offencer's move carries the callback, so dice readying
		// waits on that move alone; the other move's callback is null.
		if (notice.offencer == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			InGameManager.Instance.MoveCaptainFight_Me(CompleteCaptainFightMove);
			InGameManager.Instance.MoveCaptainFight_Other(null);
		}
		else
		{
			InGameManager.Instance.MoveCaptainFight_Me(null);
			InGameManager.Instance.MoveCaptainFight_Other(CompleteCaptainFightMove);
		}
	}

	void CompleteCaptainFightMove()
	{
		InGameManager.Instance.ReadyDiceFightCaptain(notice, CompleteMainNotification);
	}

	void CompleteMainNotification()
	{
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

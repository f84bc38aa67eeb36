/*
 * Prepares a boss fight by locking and idling the UI, then moving the asking user's captain, local
 * or other, to the boss. After that it plays the boss talk and readies the dice with this notice,
 * each step starting from the previous step's callback, and reports completion last.
 */
using DLL_Common;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class Actor_Notice_RollCombatDiceForBossCombatAsk : Actor
{
	Notice_RollCombatDiceForBossCombatAsk notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_RollCombatDiceForBossCombatAsk;
		PlayActor();
	}

	protected virtual void PlayActor()
	{
		// 캡틴 이동
		GameGUIManager.Instance.SetSkillRangeOff();
		GameGUIManager.Instance.AllButtonCancle();
		GameGUIManager.Instance.LockButtons();
		GameGUIManager.Instance.buttonManager.All_SIdle();

		// Only the move step differs by side; the talk and dice steps are shared.
		if (notice.who.uid == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			InGameManager.Instance.MoveCaptainBoss_Me(CompleteMoveBoss);
		}
		else
		{
			InGameManager.Instance.MoveCaptainBoss_Other(CompleteMoveBoss);
		}
	}

	void CompleteMoveBoss()
	{
		InGameManager.Instance.BossTalk(CompleteTalkNotification);
	}

	void CompleteTalkNotification()
	{
		InGameManager.Instance.ReadyDiceFightBoss(notice, CompleteMainNotification);
	}

	void CompleteMainNotification()
	{
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

/*
 * Locks and idles the in-game UI, hands the whole notice to the fortress fight sequence, and
 * reports completion when that sequence calls back.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class Actor_Notice_RollCombatDiceForSiegeWarAsk : Actor
{
	Notice_RollCombatDiceForSiegeWarAsk notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_RollCombatDiceForSiegeWarAsk;
		PlayActor();
	}

	protected override void PlayActor()
	{
		GameGUIManager.Instance.SetSkillRangeOff();
		GameGUIManager.Instance.AllButtonCancle();
		GameGUIManager.Instance.LockButtons();
		GameGUIManager.Instance.buttonManager.All_SIdle();

		InGameManager.Instance.TileFortressFighting(notice, CompleteMainNotification);
	}

	void CompleteMainNotification()
	{
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

/*
 * Shows a siege-war dice result after the sub-notices, using the same captain-combat dice
 * displays. The local owner's result includes the critical flag; the opponent's result does not.
 * Both paths then report completion.
 */
using DLL_Common;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class Actor_Notice_RollCombatDiceForSiegeWar : Actor
{
	Notice_RollCombatDiceForSiegeWar notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_RollCombatDiceForSiegeWar;
		PlayActor();
	}

	protected override void PlayActor()
	{
		GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNoti);
	}

	void CompleteSubNoti()
	{
		if (notice.dice.owner == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			InGameManager.Instance.FightCaptainResultDice_Me(notice.dice.resultNoLis, notice.dice.bCri, CompleteMainNotification);
		}
		else
		{
			InGameManager.Instance.FightCaptainResultDice_You(notice.dice.resultNoLis, CompleteMainNotification);
		}
	}

	void CompleteMainNotification()
	{
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

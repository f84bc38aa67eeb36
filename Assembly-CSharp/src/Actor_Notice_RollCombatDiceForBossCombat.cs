/*
 * Shows a boss-combat dice result after the sub-notices have played. A who of 0 means the boss
 * rolled: the actor waits until no ask actor for this fight is active, then shows the boss dice.
 * Any other who shows that user's dice with its critical flag. Both paths end by reporting
 * completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class Actor_Notice_RollCombatDiceForBossCombat : Actor
{
	Notice_RollCombatDiceForBossCombat notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_RollCombatDiceForBossCombat;
		PlayActor();
	}

	protected virtual void PlayActor()
	{
		GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNoti);
	}

	void CompleteSubNoti()
	{
		if (notice.who == 0)
		{
			// Stops any earlier CheckAsk so only one polling loop runs on this actor.
			StopAllCoroutines();
			StartCoroutine(CheckAsk());
		}
		else
		{
			InGameManager.Instance.FightBossResultDice_User(notice.who, notice.dice.resultNoLis, notice.dice.bCri, CompleteMainNotification);
		}
	}

	IEnumerator CheckAsk()
	{
		bool next = false;

		// Polls once per frame and exits on the first frame with no active actor of that name, so
		// the boss dice start only after it is gone.
		while (true)
		{
			next = true;

			foreach (GameObject go in ActorManager.Instance.lsActiveActor)
			{
				if (go.name.Equals("Notice_RollCombatDiceForBossCombatAsk") == true)
				{
					next = false;
				}
			}

			if (next == true)
			{
				break;
			}

			yield return null;
		}

		InGameManager.Instance.FightBossResultDice_Boss(notice.dice.resultNoLis, CompleteMainNotification);
	}

	void CompleteMainNotification()
	{
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

/*
 * Plays a movement dice roll for whichever side rolled, showing the first two dice values and the
 * twinkle flag. It then runs the start notices, drops an anchor at pos_anchor, plays the roller's
 * walking notices, removes the anchor and plays the arrival notices. At the destination it may
 * show a building-info hint, then plays combo updates and demolitions before unlocking the UI and
 * reporting completion. Each step starts from the previous step's callback.
 */
using UnityEngine;
using DLL_Common;
using DLL_Common.Protocol.GameRoom;

public class Actor_Notice_RollMovingDice : Actor
{
	Notice_RollMovingDice notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_RollMovingDice;
		PlayActor();
	}

	protected override void PlayActor()
	{
		// 누가 주사위 굴렸는지
		// 결과

		if (notice.who.idx == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.SetSkillRangeOff();	//방해공작 범위 표시 off
			GameGUIManager.Instance.AllButtonCancle();

			// Reads indexes 0 and 1, so resultNoLis must hold at least two values.
			InGameManager.Instance.ResultDiceMove_Me(notice.rmdResult.resultNoLis[0], notice.rmdResult.resultNoLis[1], notice.rmdResult.bTwinkle, CompleteRollDice);

			// UI 잠금
			GameGUIManager.Instance.LockButtons();
			// Passes the card of the first ship slot.
			GameGUIManager.Instance.OnUseSkill_CaptainShip(InGameManager.Instance.player_info.deck.shipSlots[0].card_idx);
			GameGUIManager.Instance.buttonManager.All_SIdle();
		}
		else
		{
			InGameManager.Instance.ResultDiceMove_Other(notice.rmdResult.resultNoLis[0], notice.rmdResult.resultNoLis[1], notice.rmdResult.bTwinkle, CompleteRollDice);
		}
	}

	void CompleteRollDice()
	{
		GameNotificationManager.Instance.SubNotification(notice.start_notilist, CompleteStartNotice);
	}

	void CompleteStartNotice()
	{
		InGameManager.Instance.SetDicePreviewOff();

		InGameManager.Instance.DropAnchor(notice.who.idx, notice.pos_anchor, CompleteAnchor);
	}

	void CompleteAnchor()
	{
		//주사위 굴림 노티피
		//{시작지점, 걷는 중, 도착 지점}
		GameNotificationManager.Instance.SubNotification(notice.who.idx, notice.notilist, CompleteCaptainMove);
	}

	void CompleteCaptainMove()
	{
		InGameManager.Instance.DisappearAnchor(notice.who.idx);
		GameNotificationManager.Instance.SubNotification(notice.arrive_notilist, CompleteRollMovingDice);
	}

	void CompleteRollMovingDice()
	{
		TileController tc = TileManager.Instance.GetTileController(notice.rmdResult.destTileIdx);
		// owner == 0L 국가, 중립
		// owner == notice.who.idx 내 건물
		if (tc.owner < 1L || tc.owner == notice.who.idx)
		{
			if (tc.level == (int)DLL_Common.Enums.TileLevel.Fortress)
			{
				// A fortress always shows code 4, whatever the gold.
				GameGUIManager.Instance.ShowBuildingInfo(notice.who.idx, tc.trDummyText, 4);
			}
			else
			{
				// For example, level None with price_buy 300 and a roller holding 250 gold shows
				// code 3. For levels other than None and Land the price stays 0, so code 3 shows
				// only if gold is below zero.
				int price = 0;

				if (tc.level == (int)DLL_Common.Enums.TileLevel.None)
				{
					price = tc.price_buy;
				}

				if (tc.level == (int)DLL_Common.Enums.TileLevel.Land)
				{
					price = tc.price_upgrade;
				}

				//돈이 모자라면
				if (notice.who.idx == MyUserData.instance.srvData.accPrimeIf.uid)
				{
					if (InGameManager.Instance.myGold < price)
					{
						GameGUIManager.Instance.ShowBuildingInfo(notice.who.idx, tc.trDummyText, 3);
					}
				}
				else
				{
					if (InGameManager.Instance.yourGold < price)
					{
						GameGUIManager.Instance.ShowBuildingInfo(notice.who.idx, tc.trDummyText, 3);
					}
				}
			}
		}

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
		// Restores the buttons locked at the start of a local roll.
		GameGUIManager.Instance.UnLockButtons();	//UI 잠금 해제
		GameGUIManager.Instance.buttonManager.All_Idle_Able();

		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

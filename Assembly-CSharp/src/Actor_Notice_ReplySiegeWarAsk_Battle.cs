/*
 * Plays the server's siege battle result as a chain of callbacks, where each step starts only from
 * the previous step's completion. It first picks the tile of the giver's side captain and records
 * that tile's combo. It then runs the pre-notices, the fortress fight result, an ownership change
 * if the invader won, the post-notices, both combo lists, an optional combo page and the demolish
 * list. Last, it unlocks the buttons and reports completion.
 */
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DLL_DataTables;

public class Actor_Notice_ReplySiegeWarAsk_Battle : Actor
{
	private Notice_ReplySiegeWarAsk_Battle notice;
	private TileController tc;
	/// <summary>
	/// Combo value of tc taken before any sub-notice runs; CompleteCombo compares against it to
	/// decide whether the combo page opens.
	/// </summary>
	private int before_combo;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_ReplySiegeWarAsk_Battle;
		PlayActor();
	}

	protected override void PlayActor()
	{
		// The giver is matched against the local account uid to choose which captain's tile to
		// watch.
		if (notice.giver.uid == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainMe());
		}
		else
		{
			tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainOther());
		}

		before_combo = tc.combo;

		GameNotificationManager.Instance.SubNotification(notice.pre_notilist, CompletePreSubNotice);
	}

	void CompletePreSubNotice()
	{
		InGameManager.Instance.ResultFortressFight(notice, CompleteMainNotice);
	}

	void CompleteMainNotice()
	{
		// 타일 오너 변경
		if (notice.bInvaderWin == true)
		{
			TileManager.Instance.SetChangeOwnerTile(notice.giver.uid, notice.whereTileIdx);
		}

		GameNotificationManager.Instance.SubNotification(notice.post_notilist, CompletePostSubNotice);
	}

	void CompletePostSubNotice()
	{
		// The giver list gets no callback, so only the receiver list's completion moves the chain
		// on.
		GameNotificationManager.Instance.SubNotification(notice.giver_fortressComboInfoList, null);
		GameNotificationManager.Instance.SubNotification(notice.receiver_fortressComboInfoList, CompleteCombo);
	}

	void CompleteCombo()
	{
		if (tc.combo > before_combo)
		{
			// Searches the giver list first, then the receiver list, for tc's seq; if neither has
			// it, null is passed to the page.
			FortressComboInfo userDestFortressComboInfo = notice.giver_fortressComboInfoList.Find(p => p.idx == tc.seq);
			if (userDestFortressComboInfo == null)
			{
				userDestFortressComboInfo = notice.receiver_fortressComboInfoList.Find(p => p.idx == tc.seq);
			}

			PageManager.Instance.OpenPageParam<FortressComboInfo>("Ingame_Combo", userDestFortressComboInfo, CompleteComboPage);
		}
		else
		{
			CompleteComboPage();
		}
	}

	void CompleteComboPage()
	{
		GameNotificationManager.Instance.SubNotification(notice.demolish_list, CompleteDestroyBuilding);
	}

	void CompleteDestroyBuilding()
	{
		GameGUIManager.Instance.UnLockButtons();

		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

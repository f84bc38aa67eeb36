/*
 * Plays a skill use. It first records the caster's captain tile and its combo, then shows the
 * captain page, ship page or crew display according to the card category. When that finishes, it
 * turns the tutorial off, sends the warp message for a local ship skill, and plays the sub-notices
 * and combo updates. It then opens the combo page if the combo rose, plays the demolitions and
 * reports completion. SetNotice also sets analytics attributes once PlayActor returns.
 */
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Protocol.GameRoom;
using UnityEngine;

public class Actor_Notice_UsingSkill : Actor
{
	private Notice_UsingSkill notice;
	private TileController tc;
	private int before_combo;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_UsingSkill;
		PlayActor();

		// The custom log name is "Skill_type_" plus the card index; for example, cidx 12 gives
		// "Skill_type_12".
		FabricManager.instance.SetAttributes("nick", MyUserData.instance.srvData.accPrimeIf.nick);
		FabricManager.instance.SetAttributes("level", notice.clv);
		FabricManager.instance.SetAttributes("round", GameGUIManager.Instance.round);
		FabricManager.instance.SetAttributes("turn", GameGUIManager.Instance.turn);

		// IsMoved gets true when the local account cast the skill and false otherwise.
		if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			FabricManager.instance.SetAttributes("move", GameGUIManager.Instance.IsMoved(true));        // 상대 턴일때 나 움직임여부 할때
		}
		else
		{
			FabricManager.instance.SetAttributes("move", GameGUIManager.Instance.IsMoved(false));       // 나 턴일때 상대 움직임여부 할때
		}

		FabricManager.instance.FabricAnswerCustomLog("Skill_type_" + notice.cidx);
	}

	protected override void PlayActor()
	{
		if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainMe());
		}
		else
		{
			tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainOther());
		}

		before_combo = tc.combo;

		GameGUIManager.Instance.SetEmotionIdle_Other();

		if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			// Only a local cast clears canSkill; an opponent's cast leaves it unchanged.
			InGameManager.Instance.canSkill = false;
		}

		// Only these three categories start a display; any other category starts no chain from
		// here.
		switch (notice.category)
		{
			case RewardType.Reward_ITM_CaptainCard:
				PlayCaptain();
				break;
			case RewardType.Reward_ITM_ShipCard:
				PlayShip();
				break;
			case RewardType.Reward_ITM_CrewCard:
				PlayCrew();
				break;
		}
	}

	void PlayCaptain()
	{
		GameGUIManager.Instance.OnUseSkill_CaptainShip(notice.cidx);
		InGameManager.Instance.AllHide_UI();
		PageManager.Instance.OpenPageParam<Notice_UsingSkill>("Ingame_Skill_Captain", notice, CompleteMainNoti);
	}

	void PlayShip()
	{
		GameGUIManager.Instance.OnUseSkill_CaptainShip(notice.cidx);
		InGameManager.Instance.AllHide_UI();
		PageManager.Instance.OpenPageParam<Notice_UsingSkill>("Ingame_ShipSkill", notice, CompleteMainNoti);
	}

	void PlayCrew()
	{
		InGameManager.Instance.AllHide_UI();

		if (notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			InGameManager.Instance.DisplaySkillCrewMe(notice, CompleteMainNoti);
		}
		else
		{
			InGameManager.Instance.DisplaySkillCrewYou(notice, CompleteMainNoti);
		}
	}

	void CompleteMainNoti()
	{
		if (null != GameGUIManager.Instance.tutorial)
		{
			GameGUIManager.Instance.tutorial.SetTutorialOff();
		}

		if (notice.category == RewardType.Reward_ITM_ShipCard && notice.caster_uid == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			// Actor_Notice_WarpAsk skips its tile choice while a Notice_UsingSkill actor is
			// active, and its UsingSkill_Warp method starts that choice.
			ActorManager.Instance.SendMessageActor("UsingSkill_Warp");
		}

		GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNoti);
	}

	void CompleteSubNoti()
	{
		GameNotificationManager.Instance.SubNotification(notice.fortcomboupdatelist, CompleteCombo);
	}

	void CompleteCombo()
	{
		if (tc.combo > before_combo)
		{
			// The combo list is looked up by caster_uid and searched for tc's seq; with no entry,
			// the page is skipped and the chain goes on.
			FortressComboInfo mydestFortressComboInfo = notice.fortcomboupdatelist[notice.caster_uid].Find(p => p.idx == tc.seq);
			if (mydestFortressComboInfo != null)
			{
				PageManager.Instance.OpenPageParam<FortressComboInfo>("Ingame_Combo", mydestFortressComboInfo, CompleteComboPage);
			}
			else
			{
				CompleteComboPage();
			}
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
		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

/*
 * Plays a trap hit that costs a captain both HP and gold. The finish effect is shown on the hit
 * captain's horse model, and Start_Skill lowers that side's health and gold and plays the hit and
 * gold-down animations.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP : SActor
{
	private SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		// who is compared with the local account uid to choose between the Me side and the You
		// side.
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
			_trans = GameGUIManager.Instance.GetHorseModelTran_Me ();
		else
			_trans = GameGUIManager.Instance.GetHorseModelTran_You ();

		Util.ShowSkillEffect (Start_Skill, skill.eft_script_finish, _trans, 55, CompleteSUBNotification, false);

	}

	protected override void Start_Skill() {

		// Slow mode is turned off once post_hp reaches zero or below.
		if ( notice.post_hp <= 0 )
			GameGUIManager.Instance.SetSlow (false);

		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid ) {

			InGameManager.Instance.SetHealthMeDown (notice.post_hp, notice.dmg, null, true);

			// The hit animation plays only for nonzero damage, while the gold-down animation below
			// plays whatever the amount.
			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_Me ();

			InGameManager.Instance.SetGoldMeDown (notice.post_gold, notice.gold);
			GameGUIManager.Instance.CaptainGoldDown_Me ();
		} else {

			InGameManager.Instance.SetHealthYouDown (notice.post_hp, notice.dmg, null, true);

			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_You ();

			InGameManager.Instance.SetGoldYouDown (notice.post_gold, notice.gold);
			GameGUIManager.Instance.CaptainGoldDown_You ();
		}


		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

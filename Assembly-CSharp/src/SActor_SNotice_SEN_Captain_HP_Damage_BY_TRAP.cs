/*
 * Plays trap damage to a captain. The rule's finish effect is shown on the victim's horse model.
 * Start_Skill lowers that captain's health, plays a hit animation for nonzero damage and quakes
 * the screen when the rule asks for it.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Enums;


public class SActor_SNotice_SEN_Captain_HP_Damage_BY_TRAP : SActor
{
	private SNotice_SEN_Captain_HP_Damage_BY_TRAP notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Captain_HP_Damage_BY_TRAP> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
			_trans = GameGUIManager.Instance.GetHorseModelTran_Me ();
		else
			_trans = GameGUIManager.Instance.GetHorseModelTran_You ();

		Util.ShowSkillEffect (Start_Skill, skill.eft_script_finish, _trans, 55, CompleteSUBNotification, false);

	}

	protected override void Start_Skill() {

		// A post_hp of zero or below turns slow mode off before health is updated.
		if ( notice.post_hp <= 0 )
			GameGUIManager.Instance.SetSlow (false);

		// Only health changes here; unlike the gold variant, no gold setter is called.
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid ) {

			InGameManager.Instance.SetHealthMeDown (notice.post_hp, notice.dmg, null, true);

			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_Me ();
		} else {

			InGameManager.Instance.SetHealthYouDown (notice.post_hp, notice.dmg, null, true);

			if ( notice.dmg != 0 )
				GameGUIManager.Instance.CaptainHit_You ();
		}


		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

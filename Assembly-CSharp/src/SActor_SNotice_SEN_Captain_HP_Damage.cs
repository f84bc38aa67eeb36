/*
 * Plays a captain HP damage notice. It picks an effect name from the rule row and shows it on the
 * damaged captain's horse model. Start_Skill then lowers that side's health and plays a hit
 * animation when damage is nonzero.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Enums;


public class SActor_SNotice_SEN_Captain_HP_Damage : SActor
{
	private SNotice_SEN_Captain_HP_Damage notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Captain_HP_Damage> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		var _effectName = string.Empty;

		// An stype of 7 uses the rule's finish script; every other stype uses the plain
		// eft_script.
		if (notice.stype == 7) {
			_effectName = skill.eft_script_finish;
		} else {
			_effectName = skill.eft_script;
		}

		Transform _trans = null;

		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
			_trans = GameGUIManager.Instance.GetHorseModelTran_Me ();
		else
			_trans = GameGUIManager.Instance.GetHorseModelTran_You ();

		// Unlike the sibling actors, this call passes true as the last argument.
		Util.ShowSkillEffect (Start_Skill, _effectName, _trans, 55, CompleteSUBNotification, true);
	}

	protected override void Start_Skill() {

		if ( notice.post_hp <= 0 )
			GameGUIManager.Instance.SetSlow (false);

		// Comparing who with the local uid decides whether the Me or the You health bar is
		// lowered.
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

/*
 * Plays a captain healing notice. The rule's effect is shown on the healed captain's horse model,
 * and Start_Skill raises that side's health to post_hp.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Captain_HP_Healing : SActor
{
	private SNotice_SEN_Captain_HP_Healing notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Captain_HP_Healing> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		// The heal animation starts here, before the effect is shown, while the health value
		// changes only in Start_Skill.
		if (notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid) {
			
			_trans = GameGUIManager.Instance.GetHorseModelTran_Me ();
			InGameManager.Instance.CaptainHeal_Me ();
		} else {
			
			_trans = GameGUIManager.Instance.GetHorseModelTran_You ();
			InGameManager.Instance.CaptainHeal_You ();
		}

		Util.ShowSkillEffect (Start_Skill, skill.eft_script, _trans, 55, CompleteSUBNotification, false);
	}

	protected override void Start_Skill() {

		// The local side uses a two-argument setter; the opposing side passes an extra null.
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
			InGameManager.Instance.SetHealthMeUp (notice.post_hp, notice.heal);
		else 
			InGameManager.Instance.SetHealthYouUp (notice.post_hp, notice.heal, null);


		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

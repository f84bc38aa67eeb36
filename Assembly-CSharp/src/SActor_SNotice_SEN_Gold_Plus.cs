/*
 * Plays a gold gain notice. The rule's effect is shown on the gaining captain's transform, and
 * Start_Skill raises that side's gold to post by amount and plays the gold-up animation.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Gold_Plus : SActor
{
	private SNotice_SEN_Gold_Plus notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Gold_Plus> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
			_trans = GameGUIManager.Instance.GetTransformCaptainMe ();
		else
			_trans = GameGUIManager.Instance.GetTransformCaptainYou ();

		// The effect is shown before any gold changes, because Start_Skill is handed over as a
		// callback rather than called here.
		Util.ShowSkillEffect (Start_Skill, skill.eft_script, _trans, 55, CompleteSUBNotification, false);
	}

	protected override void Start_Skill() {


		// A match with the local account uid updates the Me side; any other who updates the You
		// side.
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid ) {
			
			InGameManager.Instance.SetGoldMeUp (notice.post, notice.amount);
			GameGUIManager.Instance.CaptainGoldUp_Me ();
		} else {
			
			InGameManager.Instance.SetGoldYouUp (notice.post, notice.amount);
			GameGUIManager.Instance.CaptainGoldUp_You ();
		}


		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

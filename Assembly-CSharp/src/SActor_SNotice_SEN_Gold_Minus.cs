/*
 * Plays a gold loss notice. The rule's effect is shown on the losing captain's transform, and
 * Start_Skill lowers that side's gold to post by amount and plays the gold-down animation.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Gold_Minus : SActor
{
	private SNotice_SEN_Gold_Minus notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Gold_Minus> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		// The captain transform is used here rather than the horse model that the HP actors use.
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
			_trans = GameGUIManager.Instance.GetTransformCaptainMe ();
		else
			_trans = GameGUIManager.Instance.GetTransformCaptainYou ();

		Util.ShowSkillEffect (Start_Skill, skill.eft_script, _trans, 55, CompleteSUBNotification, false);
	}

	protected override void Start_Skill() {


		// who is compared with the local account uid; a match updates the Me side and any other
		// value updates the You side.
		if ( notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid ) {

			InGameManager.Instance.SetGoldMeDown (notice.post, notice.amount);
			GameGUIManager.Instance.CaptainGoldDown_Me ();
		} else {

			InGameManager.Instance.SetGoldYouDown (notice.post, notice.amount);
			GameGUIManager.Instance.CaptainGoldDown_You ();
		}


		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

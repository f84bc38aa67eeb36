/*
 * Plays a gold theft notice. The rule's effect is shown on a horse model, and Start_Skill hands
 * the whole notice to InGameManager.Set_Stolen.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Gold_Stolen : SActor
{
	private SNotice_SEN_Gold_Stolen notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Gold_Stolen> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		// Placement is keyed on notice.giver, compared with the local account uid.
		if ( notice.giver == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
			_trans = GameGUIManager.Instance.GetHorseModelTran_Me ();
		else
			_trans = GameGUIManager.Instance.GetHorseModelTran_You ();

		Util.ShowSkillEffect (Start_Skill, skill.eft_script, _trans, 55, CompleteSUBNotification, false);
	}

	protected override void Start_Skill() {

		// The whole notice object is passed with a null second argument, rather than single fields
		// as in the sibling actors.
		InGameManager.Instance.Set_Stolen (notice, null);


		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

/*
 * Plays a captain kick notice. The rule's effect is shown on the transform of the captain named by
 * who, and Start_Skill asks GameGUIManager to move that captain from fromtile to totile.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Protocol.GameRoom;

public class SActor_SNotice_SEN_Kick_MyHighLvFortress : SActor
{
	private SNotice_SEN_Kick_MyHighLvFortress notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Kick_MyHighLvFortress> (_json);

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

		// No completion callback is passed here; completion is handed to KickCaptain in
		// Start_Skill instead.
		Util.ShowSkillEffect (Start_Skill, skill.eft_script, _trans, 55, null, false);
	}

	protected override void Start_Skill() {

		// CompleteSUBNotification goes to KickCaptain, so the actor completes and is destroyed
		// only when KickCaptain invokes it.
		GameGUIManager.Instance.KickCaptain (notice.who, notice.fromtile, notice.totile, CompleteSUBNotification);


		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

/*
 * Plays a lightning HP notice on a map tile. It shows the rule's finish script with a _tile suffix
 * on tile tileidx, and Start_Skill only checks for a screen quake.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_SetHP_E_Lightning : SActor
{
	private SNotice_SEN_SetHP_E_Lightning notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_SetHP_E_Lightning> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		// For a finish script named X, the effect name becomes X_tile.
		var _tile = TileManager.Instance.GetTileController (notice.tileidx);
		_trans = _tile.transform;

		// fx 노출 생성
		Util.ShowSkillEffect (Start_Skill, skill.eft_script_finish+"_tile", _trans, 55, CompleteSUBNotification, false);

	}

	/// <summary>
	/// No HP value is applied here; Start_Skill only checks the rule's quake flag.
	/// </summary>
	protected override void Start_Skill() {



		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

/*
 * Plays a shark trap notice. The rule's install effect is shown on tile tileidx, and Start_Skill
 * passes the effect sequence id, caster, tile, rule efidx and sub script to
 * InGameManager.SNotice_SEN_Trap_Shark.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

public class SActor_SNotice_SEN_Trap_Shark : SActor
{
	private SNotice_SEN_Trap_Shark notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Trap_Shark> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		var _tile = TileManager.Instance.GetTileController (notice.tileidx);
		_trans = _tile.transform;

		// fx 노출 생성
		Util.ShowSkillEffect (Start_Skill, skill.eft_script_install, _trans, 55, CompleteSUBNotification, false);
	}

	protected override void Start_Skill() {

		// efidx is read from the looked-up rule row, which matched notice.efidx in SetSUBNotice.
		InGameManager.Instance.SNotice_SEN_Trap_Shark (notice.efseqid, notice.caster, notice.tileidx, skill.efidx, skill.eft_script_sub);

		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

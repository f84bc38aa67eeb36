/*
 * Plays a fortress stat-up notice. The rule's effect is shown on the tile given by notice.fort,
 * and Start_Skill passes caster, fort and st to InGameManager.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Protocol.GameRoom;

public class SActor_SNotice_SEN_FortressStUP : SActor
{
	private SNotice_SEN_FortressStUP notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_FortressStUP> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		var _tile = TileManager.Instance.GetTileController (notice.fort);
		_trans = _tile.transform;

		Util.ShowSkillEffect (Start_Skill, skill.eft_script, _trans, 55, CompleteSUBNotification, false);
	}

	/// <summary>
	/// Unlike the stat-down actor, no quake check is made here, so eft_script_quake is ignored.
	/// </summary>
	protected override void Start_Skill() {

		InGameManager.Instance.SNotice_SEN_FortressStUP (notice.caster, notice.fort, notice.st);
	}
}

/*
 * Plays a fortress stat-down notice. The rule's effect is shown on the tile given by notice.fort,
 * and Start_Skill hands caster, fort and st to InGameManager.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Protocol.GameRoom;

public class SActor_SNotice_SEN_FortressStDN : SActor
{
	private SNotice_SEN_FortressStDN notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_FortressStDN> (_json);

		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		// notice.fort is used as a tile index, so the effect is anchored to that tile's transform.
		var _tile = TileManager.Instance.GetTileController (notice.fort);
		_trans = _tile.transform;

		Util.ShowSkillEffect (Start_Skill, skill.eft_script, _trans, 55, CompleteSUBNotification, false);
	}

	protected override void Start_Skill() {

		InGameManager.Instance.SNotice_SEN_FortressStDN (notice.caster, notice.fort, notice.st);


		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

/*
 * Plays a fortress combo notice on its tile, and skips the effect when the tile already shows that
 * combo or a higher one.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom;


public class SActor_FortressComboInfo : SActor
{
	private FortressComboInfo notice;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<FortressComboInfo> (_json);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()	{

		var _tile = TileManager.Instance.GetTileController (notice.idx);

		// No effect is shown here. The return keeps the effect path below from also running after
		// the actor has completed.
		if ( _tile.combo >= notice.combo ) {

			Start_Skill ();
			CompleteSUBNotification ();
			return;
		}

		var _file = string.Empty;

		// A combo of 2 picks _01, 3 or 4 picks _02, and 5 or more picks _03; a combo of 0 or 1
		// leaves _file empty.
		if ( notice.combo > 1 && notice.combo < 3)
			_file = "FX_ingame_combo_01";
		else if ( notice.combo >= 3 && notice.combo < 5)
			_file = "FX_ingame_combo_02";
		else if ( notice.combo >= 5 )
			_file = "FX_ingame_combo_03";

		Util.ShowSkillEffect (Start_Skill, _file, _tile.transform, 9, CompleteSUBNotification, false);
	}

	protected override void Start_Skill() {

		InGameManager.Instance.Fortress_Combo (notice.owner, notice.idx, notice.combo, notice.combostat);
	}
}

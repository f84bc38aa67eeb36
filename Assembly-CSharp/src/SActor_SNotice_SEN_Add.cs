/*
 * Plays a skill-effect-added notice. SetSUBNotice parses the JSON, looks up the rule row by efidx
 * and plays the notice. The install effect is shown on a transform chosen by target type, and
 * Start_Skill forwards the notice fields plus the rule's sub script and skill type to
 * InGameManager.
 */
using UnityEngine;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Enums;

public class SActor_SNotice_SEN_Add : SActor
{
	private SNotice_SEN_Add notice;
	private DLL_DataTables.InGames.SkillEffectRuleDesc skill;

	public override void SetSUBNotice (ref string _json)	{

		notice = JsonConvert.DeserializeObject<SNotice_SEN_Add> (_json);

		// List.Find returns the first rule row with a matching efidx, or null when none matches.
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p=>p.efidx == notice.efidx);

		PlaySUBActor ();
	}

	protected override void PlaySUBActor()
	{

		Transform _trans = null;

		// Me and Ship leave _trans null. Captain picks the fx_dummy child of the local or the
		// opposing captain by comparing t_idx with the local account uid.
		switch (notice.t_type) {

		case SkillEffect_TargetType.Me :
			break;

		case SkillEffect_TargetType.Captain :

			if ( notice.t_idx == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid ) {

				_trans = Util.FindChildRecursive (GameGUIManager.Instance.GetTransformCaptainMe (), "fx_dummy");
			} else {

				_trans = Util.FindChildRecursive (GameGUIManager.Instance.GetTransformCaptainYou (), "fx_dummy");
			}

			break;

		case SkillEffect_TargetType.MapTile :

			var _tile = TileManager.Instance.GetTileController ((int)notice.t_idx);
			_trans = _tile.transform;
			break;

		case SkillEffect_TargetType.Ship :
			break;
		}

		Util.ShowSkillEffect (Start_Skill, skill.eft_script_install, _trans, 55, CompleteSUBNotification, false);
	}
		
	protected override void Start_Skill() {

		InGameManager.Instance.SNotice_SEN_Add (
			notice.t_type, notice.caster,
			notice.t_idx, notice.efidx, notice.curturn, notice.maxturn,
			notice.wise, notice.efseqid, skill.eft_script_sub, skill.skilltype);
		

		// script: quake
		if ("quake" == skill.eft_script_quake)
			GameGUIManager.Instance.Quake ();
	}
}

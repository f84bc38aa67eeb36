/*
 * Parses a trap notice from JSON, finds its skill effect rule by efidx, then shows the effect at
 * the notice's tile. Start_Skill applies the trap through InGameManager and shakes the screen when
 * the rule asks for it.
 */
using Newtonsoft.Json;
using DLL_DataTables.InGames;

// 상어 또는 자석덫 효과
public class SActor_SNotice_SEN_Trap_SharkAndMagnet : SActor
{
	private DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Trap_SharkAndMagnet notice;
	private SkillEffectRuleDesc skill;

	public override void SetSUBNotice(ref string _json)
	{
		notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Trap_SharkAndMagnet>(_json);

		// Find returns the first rule whose efidx equals the notice's.
		skill = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == notice.efidx);

		PlaySUBActor();
	}

	protected override void PlaySUBActor()
	{
		UnityEngine.Transform t = null;

		// 스킬 사용 위치 확인을 위해 사용
		var tc = TileManager.Instance.GetTileController(notice.tileidx);
		t = tc.transform;

		// Start_Skill and CompleteSUBNotification are handed to the effect as its callbacks.
		Util.ShowSkillEffect(Start_Skill, skill.eft_script, t, 55, CompleteSUBNotification);
	}

	protected override void Start_Skill()
	{
		InGameManager.Instance.SNotice_SEN_Trap_SharkAndMagnet(notice.efseqid, notice.caster, notice.tileidx, skill.efidx, skill.eft_script_sub);

		// The screen shakes only when the rule's quake field is exactly "quake".
		if ("quake" == skill.eft_script_quake)
		{
			GameGUIManager.Instance.Quake();
		}
	}

}

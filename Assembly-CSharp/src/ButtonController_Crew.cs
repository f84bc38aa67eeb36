/*
 * Sets up a crew-card button with its icon, grade-dependent frames and idle effect, the skills of
 * its level row and the description shown when selected. Crew cards keep the base Set_Use and have
 * empty cooldown hooks, so their counters stay at the 0/0 from base.Init.
 */
using System.Collections.Generic;
using UnityEngine;
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;

public class ButtonController_Crew : ButtonController
{
	public override void Init(DeckData.CardSlot _slot)
	{
		base.Init(_slot);
		// Grade defaults to 1 without a card row; below 4 the standard frames and effect are used,
		// and from 4 upward the 4-star set.
		int grade = 1;
		CrewCardDesc crewCardDesc = ConfigData.theCrewCardDataTable.card_list.Find((CrewCardDesc p) => p.cidx == _slot.card_idx);
		if (crewCardDesc != null)
		{
			grade = crewCardDesc.grade;
		}
		Util.FindChildRecursive(base.gameObject, "Sprite_Character_empty").GetComponent<UISprite>().spriteName = crewCardDesc.icon;
		Util.FindChildRecursive(base.gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = crewCardDesc.icon;
		string frameName = string.Empty;
		string disabledFrameName = string.Empty;
		string glowName = string.Empty;
		string emptyBgName = string.Empty;
		if (grade < 4)
		{
			frameName = "Frame_Character";
			disabledFrameName = "Frame_Character_dis";
			glowName = "Frame_Character_w";
			emptyBgName = "Frame_Character_dis";
			Util.FindChildRecursive(base.gameObject, "FX_skill_card_able_idle").SetActive(true);
		}
		else
		{
			frameName = "Frame_Character_4star01";
			disabledFrameName = "Frame_Character_4star_dis";
			glowName = "Frame_Character_4star_w";
			emptyBgName = "Frame_Character_4star_dis";
			Util.FindChildRecursive(base.gameObject, "FX_skill_card_able_idle_legend").SetActive(true);
		}
		Util.FindChildRecursive(base.gameObject, "Sprite_Frame").GetComponent<UISprite>().spriteName = frameName;
		Util.FindChildRecursive(base.gameObject, "dis_Frame").GetComponent<UISprite>().spriteName = disabledFrameName;
		// The "empty" sprite takes the normal frame, while the empty background reuses the
		// disabled frame.
		Util.FindChildRecursive(base.gameObject, "empty").GetComponent<UISprite>().spriteName = frameName;
		Util.FindChildRecursive(base.gameObject, "Sprite_Click_Glow").GetComponent<UISprite>().spriteName = glowName;
		Util.FindChildRecursive(base.gameObject, "Sprite_Bg_empty").GetComponent<UISprite>().spriteName = emptyBgName;
		int idx = _slot.card_idx;
		int lv = _slot.card_lv;
		CrewCardLevelStatDesc crewCardLevelStatDesc = ConfigData.theCrewCardDataTable.card_lvlist.Find((CrewCardLevelStatDesc p) => p.cidx == idx && p.clv == lv);
		int curSid = crewCardLevelStatDesc.as_id;
		this.skills = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == curSid);
		// Clears the shared Util.sb, then appends each skill's caption formatted with its five
		// effect values.
		Util.sb.Remove(0, Util.sb.Length);
		foreach (CardSkillEffectDesc skill in this.skills)
		{
			Util.sb.Append(string.Format(Util.GetCaption(skill.c_ingame_skill_desc), new object[]
			{
				skill.ev1,
				skill.ev2,
				skill.ev3,
				skill.ev4,
				skill.ev5
			}));
		}
		string desc = Util.sb.ToString();
		this.skillDesc = desc;
		base.SetIconSkill(_slot.card_idx);
	}

	public override void UseCard()
	{
		InGameManager.Instance.UsingSkill_Crew(this.sid);
	}

	/// <summary>
	/// The tile seq is ignored, so a crew skill is used the same way from a card click or a tile
	/// click.
	/// </summary>
	public override void UseTarget(int _seq)
	{
		this.UseCard();
	}

	/// <summary>
	/// Left empty so nothing here changes a crew card's cooldown counters.
	/// </summary>
	public override void Set_CoolTurn(int _cur, int _max)
	{
	}

	public override void Set_CoolTurnMax()
	{
	}

	public override void Set_CoolTurnInit()
	{
	}
}

/*
 * Sets up a ship-card button much like the captain button, with a card and level lookup, skill
 * effects, a description, gauge ticks and a yellow charge bar. Its level row is matched on lv, and
 * a tile click sends the chosen tile to InGameManager as a targeted use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;

public class ButtonController_Ship : ButtonController
{
	private UISlider progress_y;

	private UISlider progress_v;

	public override void Init(DeckData.CardSlot _slot)
	{
		// Sliders are fetched before base.Init and cool_max is set after it, since base.Init
		// zeroes the cooldown counters.
		this.progress_y = Util.FindChildRecursive(base.gameObject, "Progress Bar_yellow").GetComponent<UISlider>();
		this.progress_v = Util.FindChildRecursive(base.gameObject, "Progress Bar_violet").GetComponent<UISlider>();
		base.Init(_slot);
		ShipCardDesc shipCardDesc = ConfigData.theShipCardDataTable.card_list.Find((ShipCardDesc p) => p.cidx == _slot.card_idx);
		ShipCardLevelStatDesc card_level = ConfigData.theShipCardDataTable.card_lvlist.Find((ShipCardLevelStatDesc p) => p.cidx == _slot.card_idx && p.lv == _slot.card_lv);
		this.skills = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll((CardSkillEffectDesc p) => p.sid == card_level.as_id);
		Util.FindChildRecursive(base.gameObject, "Sprite_Character_empty").GetComponent<UISprite>().spriteName = shipCardDesc.icon;
		Util.FindChildRecursive(base.gameObject, "Sprite_Character").GetComponent<UISprite>().spriteName = shipCardDesc.icon;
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
		Transform gageBg = Util.FindChildRecursive(this.progress_y.transform, "Sprite_gageBg");
		float spacing = 0f;
		// One tick per charge boundary across an 80-unit span from -40, offset by 2; as_chargup 5
		// gives spacing 16 and ticks at -22, -6, 10 and 26.
		spacing = 80f / card_level.as_chargup;
		for (int i = 1; i < card_level.as_chargup; i++)
		{
			GameObject gageLine = ObjectLoader.Instance.MakeGO("GAGE_LINE");
			gageLine.transform.parent = gageBg;
			gageLine.transform.localScale = Vector3.one;
			gageLine.transform.localRotation = Quaternion.identity;
			gageLine.transform.localPosition = new Vector3(-40f + spacing * (float)i + 2f, 0f, 0f);
			gageLine.SetActive(false);
			gageLine.SetActive(true);
		}
		this.cool_max = card_level.as_chargup;
		this.progress_y.value = 0f;
		this.progress_v.value = 0f;
		base.SetIconSkill(_slot.card_idx);
	}

	public override void UseCard()
	{
		InGameManager.Instance.UsingSkill_Ship(this.sid);
	}

	/// <summary>
	/// Unlike captain and crew cards, the tile seq from Click_Target is sent along with the serial.
	/// </summary>
	public override void UseTarget(int _seq)
	{
		InGameManager.Instance.UsingSkill_ShipTarget(this.sid, _seq);
	}

	/// <summary>
	/// Empty override: the base Set_Use collider, animation and skill page are skipped for ship
	/// cards.
	/// </summary>
	public override void Set_Use(DelegateClose _dele = null)
	{
	}

	public override void Set_CoolTurn(int _cur, int _max)
	{
		this.cool_cur = _cur;
		this.cool_max = _max;
		// Cur 3 of max 4 fills to 0.75; cur 0 forces 0, which also avoids 0/0 giving NaN, and
		// reaching max plays the ready sound.
		this.progress_y.value = (float)_cur / (float)_max;
		if (_cur == 0)
		{
			this.progress_y.value = 0f;
		}
		if (this.cool_cur >= this.cool_max)
		{
			SoundManager.Instance.PlayEffect_ID("EF_36", false);
		}
	}

	public override void Set_CoolTurnMax()
	{
		this.cool_cur = this.cool_max;
		this.progress_y.value = 1f;
		SoundManager.Instance.PlayEffect_ID("EF_36", false);
	}

	public override void Set_CoolTurnInit()
	{
		// With -1, CheckSkill reports the card as uncharged until Set_CoolTurn or Set_CoolTurnMax
		// raises cool_cur.
		this.cool_cur = -1;
		this.progress_y.value = 0f;
	}
}

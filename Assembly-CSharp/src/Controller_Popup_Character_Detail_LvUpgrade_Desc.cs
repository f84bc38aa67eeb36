/*
 * Fills one row of the level-up panel. The stat setters receive a difference that has already been
 * computed, pick an icon and put the signed value into a caption template. SetSKillDesc repeats
 * the panel's lookup of the previous level's matching skill effect and fills the template with the
 * differences of all five effect values.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_DataTables.UserAssets;

using DLL_DataTables;
public class Controller_Popup_Character_Detail_LvUpgrade_Desc : MonoBehaviour
{
	UISprite spIcon1;
	UISprite spIcon2;
	UILabel lbDescription;

	// Use this for initialization
	void Awake()
	{
		spIcon1 = Util.FindChildRecursive(gameObject, "Sprite_Icon_Skill0").GetComponent<UISprite>();
		spIcon2 = Util.FindChildRecursive(gameObject, "Sprite_Icon_Skill1").GetComponent<UISprite>();
		lbDescription = Util.FindChildRecursive(gameObject, "Label_Upgrade1").GetComponent<UILabel>();
	}

	public void SetHPDesc(int _hp)
	{
		// Zero and positive values get a leading "+": 30 becomes "+30", 0 becomes "+0" and -5
		// becomes "-5".
		string value = _hp < 0 ? string.Format("{0}", _hp) : string.Format("+{0}", _hp);

		spIcon1.spriteName = "Icon_Hp_s";
		spIcon2.spriteName = "-";

		lbDescription.text = string.Format(Util.GetCaption("caption_all_130"), value);
	}
	public void SetInGoldDesc(int _ingold)
	{
		string value = _ingold < 0 ? string.Format("{0}", _ingold) : string.Format("+{0}", _ingold);

		spIcon1.spriteName = "Icon_Gold_s";
		spIcon2.spriteName = "-";

		lbDescription.text = string.Format(Util.GetCaption("caption_all_138"), value);
	}
	/// <summary>
	/// Produces exactly the same output as SetInGoldDesc.
	/// </summary>
	public void SetGoldDesc(int _gold)
	{
		string value = _gold < 0 ? string.Format("{0}", _gold) : string.Format("+{0}", _gold);

		spIcon1.spriteName = "Icon_Gold_s";
		spIcon2.spriteName = "-";

		lbDescription.text = string.Format(Util.GetCaption("caption_all_138"), value);
	}
	public void SetChargDesc(int _charg)
	{
		string value= _charg < 0 ? string.Format("{0}", _charg) : string.Format("+{0}", _charg);

		spIcon1.spriteName = "Icon_Coolturn_s";
		spIcon2.spriteName = "-";
		lbDescription.text = string.Format(Util.GetCaption("caption_all_132"), value);
	}

	public void SetSKillDesc(CardSkillEffectDesc _skill, int _cidx, int _lv)
	{
		// The previous level's skill id is found as in the panel: a later table's row overrides an
		// earlier one, and the id is -1 when no row exists.
		CaptainCardLevelStatDesc cdesc = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.clv == _lv - 1);
		ShipCardLevelStatDesc sdesc = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.lv == _lv - 1);
		CrewCardLevelStatDesc crdesc = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.clv == _lv - 1);

		int b_as_id = -1;
		if (cdesc != null)
			b_as_id = cdesc.as_id;
		if (sdesc != null)
			b_as_id = sdesc.as_id;
		if (crdesc != null)
			b_as_id = crdesc.as_id;

		CardSkillEffectDesc b_skillc = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.Find(p => p.sid == b_as_id && p.eftype == _skill.eftype);
		CardSkillEffectDesc b_skills = ConfigData.theShipCardSkillDataTable.skilleffectlist.Find(p => p.sid == b_as_id && p.eftype == _skill.eftype);
		CardSkillEffectDesc b_skillcr = ConfigData.theCrewCardSkillDataTable.skilleffectlist.Find(p => p.sid == b_as_id && p.eftype == _skill.eftype);

		CardSkillEffectDesc before_desc = null;
		if (b_skillc != null)
			before_desc = b_skillc;
		if (b_skills != null)
			before_desc = b_skills;
		if (b_skillcr != null)
			before_desc = b_skillcr;

		// With no matching earlier effect, the row keeps the prefab's icons and text.
		if (before_desc == null)
			return;


		string value5 = MakeChangeValueString(_skill.ev5, before_desc.ev5);
		string value4 = MakeChangeValueString(_skill.ev4, before_desc.ev4);
		string value3 = MakeChangeValueString(_skill.ev3, before_desc.ev3);
		string value2 = MakeChangeValueString(_skill.ev2, before_desc.ev2);
		string value1 = MakeChangeValueString(_skill.ev1, before_desc.ev1);


		Util.sb.Remove(0, Util.sb.Length);
		// The caption template receives the differences of ev1 to ev5 as {0} to {4}, in that
		// order.
		Util.sb.Append(
			string.Format(
			Util.GetCaption(_skill.desc),
			value1, value2, value3, value4, value5
							));
		spIcon1.spriteName = _skill.icon1;
		spIcon2.spriteName = _skill.icon2;

		lbDescription.text = Util.sb.ToString();
	}

	private string MakeChangeValueString(int _curValue, int _beforeValue)
	{
		int value = _curValue - _beforeValue;

		string returnValue = string.Empty;

		// A difference of zero gives an empty string, unlike the stat setters. A current value of
		// 12 against 10 gives "+2".
		if (value < 0)
			returnValue = string.Format("{0}", value);
		if(value > 0)
			returnValue = string.Format("+{0}", value);

		return returnValue;

	}
}

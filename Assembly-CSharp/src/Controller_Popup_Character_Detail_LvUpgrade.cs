/*
 * Fills a level-up panel for one card level. The chosen level's stat row is compared with the row
 * one level below for the same card, and one row prefab is added to the grid for each stat or
 * skill effect that changed. The captain, ship and crew overloads share SetCommon_TitleDisNext for
 * the title and markers and SetCommon_Skill for skill rows. Rows are only ever added, never
 * removed, so every call appends to whatever the grid already holds.
 */
using UnityEngine;

using DLL_DataTables.UserAssets;
public class Controller_Popup_Character_Detail_LvUpgrade : MonoBehaviour
{
	/// <summary>
	/// The level that was last passed to SetCommon_TitleDisNext. SkillLvUpdate reads it back.
	/// </summary>
	int m_level;

	UILabel lbTitle;

	GameObject goDis;
	GameObject goNext;

	UIGrid grid;

	GameObject pre_desc;
	// Use this for initialization
	void Awake()
	{
		lbTitle = Util.FindChildRecursive(gameObject,"Label_Title").GetComponent<UILabel>();

		goDis = Util.FindChildRecursive(gameObject, "Sprite_dis_title");
		goNext = Util.FindChildRecursive(gameObject, "Sprite_nextLevel_U");

		grid = Util.FindChildRecursive(gameObject, "Grid").GetComponent<UIGrid>();

		// A single row prefab that every stat and skill row is cloned from.
		pre_desc = Resources.Load("LobbyItem/Popup_Character_Detail_LvUpgrade_Desc") as GameObject;
	}

	public void SetLvUpgrade(CaptainCardLevelStatDesc desc)
	{
		SetCommon_TitleDisNext(desc.cidx, desc.clv);

		// The row one level below must exist for this card, because predesc is read without a null
		// check.
		CaptainCardLevelStatDesc predesc = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == desc.cidx && p.clv == desc.clv - 1);

		// hp
		int hp = desc.maxhp - predesc.maxhp;
		if (hp != 0)
		{
			GameObject go = Instantiate(pre_desc);
			Util.AttachTransform(go, grid.transform);
			go.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc>().SetHPDesc(hp);
		}

		// gold
		int ingold = desc.ingame_gold - predesc.ingame_gold;
		if (ingold != 0)
		{
			GameObject go = Instantiate(pre_desc);
			Util.AttachTransform(go, grid.transform);
			go.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc>().SetInGoldDesc(ingold);
		}

		// charge
		int charg = desc.as_chargup - predesc.as_chargup;
		if (charg != 0)
		{
			GameObject go = Instantiate(pre_desc);
			Util.AttachTransform(go, grid.transform);
			go.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc>().SetChargDesc(charg);
		}

		SetCommon_Skill(desc.as_id, desc.cidx, desc.clv);
	}
	/// <summary>
	/// Ship rows compare only gold and charge, and this table keys levels on lv rather than clv.
	/// </summary>
	public void SetLvUpgrade(ShipCardLevelStatDesc desc)
	{
		SetCommon_TitleDisNext(desc.cidx, desc.lv);

		ShipCardLevelStatDesc predesc = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == desc.cidx && p.lv == desc.lv - 1);


		// gold
		int ingold = desc.ingame_gold - predesc.ingame_gold;
		if (ingold != 0)
		{
			GameObject go = Instantiate(pre_desc);
			Util.AttachTransform(go, grid.transform);
			go.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc>().SetInGoldDesc(ingold);
		}

		// charge
		int charg = desc.as_chargup - predesc.as_chargup;
		if (charg != 0)
		{
			GameObject go = Instantiate(pre_desc);
			Util.AttachTransform(go, grid.transform);
			go.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc>().SetChargDesc(charg);
		}

		SetCommon_Skill(desc.as_id, desc.cidx, desc.lv);
	}
	/// <summary>
	/// Crew rows compare hp and gold but not charge.
	/// </summary>
	public void SetLvUpgrade(CrewCardLevelStatDesc desc)
	{
		SetCommon_TitleDisNext(desc.cidx, desc.clv);

		CrewCardLevelStatDesc predesc = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == desc.cidx && p.clv == desc.clv - 1);

		// hp
		int hp = desc.maxhp - predesc.maxhp;
		if (hp != 0)
		{
			GameObject go = Instantiate(pre_desc);
			Util.AttachTransform(go, grid.transform);
			go.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc>().SetHPDesc(hp);
		}

		// gold
		int ingold = desc.ingame_gold - predesc.ingame_gold;
		if (ingold != 0)
		{
			GameObject go = Instantiate(pre_desc);
			Util.AttachTransform(go, grid.transform);
			go.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc>().SetInGoldDesc(ingold);
		}

		SetCommon_Skill(desc.as_id, desc.cidx, desc.clv);
	}
	

	private void SetCommon_TitleDisNext(int _cidx, int _lv)
	{
		m_level = _lv;

		lbTitle.text = string.Format(Util.GetCaption("caption_all_129"), _lv);

		goDis.SetActive(false);
		goNext.SetActive(false);
		// For a shown level of 5, a cardLevelID of 4 shows only goNext and a cardLevelID of 3 or
		// less shows goDis. At 5 or above, neither marker shows.
		int cardLevelID = Util.GetCardLevel_ID(_cidx);

		if (cardLevelID < m_level)
			goDis.SetActive(true);

		// _lv-1은 이전 레벨 
		if (cardLevelID == m_level - 1)
		{
			goDis.SetActive(false);
			goNext.SetActive(true);
		}

	}

	private void SetCommon_Skill(int _as_id, int _cidx, int _lv)
	{
		// The same skill id is searched in all three effect tables, and a later non-empty result
		// overrides an earlier one. At least one table must hold effects for _as_id, because skill
		// is iterated without a null check.
		System.Collections.Generic.List<CardSkillEffectDesc> s_skill = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.FindAll(p => p.sid == _as_id);
		System.Collections.Generic.List<CardSkillEffectDesc> sh_skill = ConfigData.theShipCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == _as_id);
		System.Collections.Generic.List<CardSkillEffectDesc> c_skill = ConfigData.theCrewCardSkillDataTable.skilleffectlist.FindAll(p => p.sid == _as_id);
		
		System.Collections.Generic.List<CardSkillEffectDesc> skill = null;
		if (s_skill.Count > 0)
			skill = s_skill;
		if (sh_skill.Count > 0)
			skill = sh_skill;
		if (c_skill.Count > 0)
			skill = c_skill;

		foreach (CardSkillEffectDesc desc in skill)
		{
			bool bDiff = false;

			CardSkillEffectDesc before_desc = null;
			// Gets the previous level's skill id from whichever table has a row for this card at
			// _lv-1, with crew over ship over captain. It is -1 if none does. The result is the
			// same on every pass of the loop.
			CaptainCardLevelStatDesc cdesc = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.clv == _lv - 1);
			int b_as_id = -1;
			if (cdesc != null)
				b_as_id = cdesc.as_id;

			ShipCardLevelStatDesc shdesc = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.lv == _lv - 1);
			if (shdesc != null)
				b_as_id = shdesc.as_id;

			CrewCardLevelStatDesc crdesc = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == _cidx && p.clv == _lv - 1);
			if (crdesc != null)
				b_as_id = crdesc.as_id;


			// Finds the previous skill's effect with the same eftype, and the same table
			// precedence applies.
			CardSkillEffectDesc c_bdesc = ConfigData.theCaptainCard_Skill_Effects_DataTable.skilleffectlist.Find(p => p.sid == b_as_id && p.eftype == desc.eftype);
			CardSkillEffectDesc sh_bdesc = ConfigData.theShipCardSkillDataTable.skilleffectlist.Find(p => p.sid == b_as_id && p.eftype == desc.eftype);
			CardSkillEffectDesc cr_bdesc = ConfigData.theCrewCardSkillDataTable.skilleffectlist.Find(p => p.sid == b_as_id && p.eftype == desc.eftype);
			if (c_bdesc != null)
				before_desc = c_bdesc;
			if (sh_bdesc != null)
				before_desc = sh_bdesc;
			if (cr_bdesc != null)
				before_desc = cr_bdesc;

			// An effect type that did not exist at the level below adds no row.
			if (before_desc == null)
				continue;

			// A change in any one of ev1 to ev5 is enough to add a row.
			if ((desc.ev5 - before_desc.ev5) != 0)
				bDiff = true;
			if ((desc.ev4 - before_desc.ev4) != 0)
				bDiff = true;
			if ((desc.ev3 - before_desc.ev3) != 0)
				bDiff = true;
			if ((desc.ev2 - before_desc.ev2) != 0)
				bDiff = true;
			if ((desc.ev1 - before_desc.ev1) != 0)
				bDiff = true;

			if (!bDiff)
				continue;

			// Clears the shared Util.sb. SetSKillDesc clears it again before it writes.
			Util.sb.Remove(0, Util.sb.Length);

			GameObject go = Instantiate(pre_desc);
			Util.AttachTransform(go, grid.transform);
			go.GetComponent<Controller_Popup_Character_Detail_LvUpgrade_Desc>().SetSKillDesc(desc, _cidx, _lv);
		}

		// Lays out every row added in this call, including the stat rows that were added before
		// the skill rows.
		grid.Reposition();
	}

	/// <summary>
	/// Redoes the goDis and goNext choice for the stored m_level without touching the title.
	/// </summary>
	void SkillLvUpdate(int _cidx)
	{
		goDis.SetActive(false);
		goNext.SetActive(false);
		int cardLevelID = Util.GetCardLevel_ID(_cidx);

		if (cardLevelID < m_level)
			goDis.SetActive(true);

		// _lv-1은 이전 레벨 
		if (cardLevelID == m_level - 1)
		{
			goDis.SetActive(false);
			goNext.SetActive(true);
		}

	}
}

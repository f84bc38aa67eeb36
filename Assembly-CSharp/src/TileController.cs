/*
 * Sets up one board tile from its battle board table row and drives its marks. Init reads the
 * build type, finds the child objects, and reads level 1 and 2 strength and prices from the cost
 * rules. Only buildable tiles get a BuildingController. Owner and level are read through that
 * building, so a tile without one reports 0 for both. The Range, Select and Preview objects are
 * switched by TileManager. A click goes to a land-skill delegate if one is set; otherwise it goes
 * to GameGUIManager, but only while Select is shown.
 */
using System.Collections;
using DLL_Common.Enums;
using DLL_DataTables.BattleBoards;
using UnityEngine;

public enum ATT_TYPE
{
	attack,
	heal,
	attack_heal,
}

/// <summary>
/// 보드 타일 하나. 주인과 레벨은 타일 위 건물(bc)이 가진다. 건물을 못 짓는 타일은 bc 가 없다.
/// </summary>
public class TileController : MonoBehaviour
{
	public int seq;
	public int combo;
	public bool attackTile;
	public bool healTile;
	public bool attackHealTile;
	public int att1;
	public int att2;
	public int price_buy;
	public int price_upgrade;
	public Transform trDummyText;
	public BuildingController bc;

	private GameObject goRange;
	private GameObject goSelect;
	private GameObject goPreview;
	private UILabel lbCombo;
	private ActiveLandSkillDelegate deleLand;

	/// <summary>
	/// A tile with no building counts as unowned (0), so the owner checks in TileManager skip it.
	/// </summary>
	public long owner { get { return bc == null ? 0 : bc.owner; } }

	public int level { get { return bc == null ? 0 : bc.level; } }

	public void Init(int _seq, BattleBoardTile _tile)
	{
		seq = _seq;
		attackTile = _tile.fortbuildtype == BattleBoardTileFortBuildType.Atk;
		healTile = _tile.fortbuildtype == BattleBoardTileFortBuildType.Heal;
		attackHealTile = _tile.fortbuildtype == BattleBoardTileFortBuildType.Heal_Atk;

		trDummyText = Util.FindChildRecursive(transform, "Dummy_Text");
		goRange = Util.FindChildRecursive(gameObject, "Range");
		goSelect = Util.FindChildRecursive(gameObject, "Select");
		goPreview = Util.FindChildRecursive(gameObject, "Preview");
		lbCombo = Util.FindChildRecursive(gameObject, "Label_Combo").GetComponent<UILabel>();
		SetRangeOff();
		SetPreview(false);
		SetCombo(0);

		bc = null;
		// Unbuildable tiles return here and keep bc null. Their att and price fields are not
		// touched, so they are 0 after a first Init.
		if (!attackTile && !healTile && !attackHealTile)
			return;

		// 레벨별 요새 힘(DEF)과 건설/업그레이드 값(MethodSet)
		att1 = GetCost(_tile, 1, BuildingCostRule.ContextType.DEF);
		att2 = GetCost(_tile, 2, BuildingCostRule.ContextType.DEF);
		price_buy = GetCost(_tile, 1, BuildingCostRule.ContextType.MethodSet);
		price_upgrade = GetCost(_tile, 2, BuildingCostRule.ContextType.MethodSet);

		bc = Util.FindChildRecursive(gameObject, "Building").GetComponent<BuildingController>();
		// Attack-and-heal is checked before heal, and anything else buildable counts as attack.
		bc.Init(attackHealTile ? ATT_TYPE.attack_heal : (healTile ? ATT_TYPE.heal : ATT_TYPE.attack));
		bc.seq = _seq;
	}

	private int GetCost(BattleBoardTile _tile, int _lv, BuildingCostRule.ContextType _type)
	{
		BuildingCostRule rule = ConfigData.theBattleBoardDataTable.bdcostList.Find(p => p.gidx == _tile.bdcost_refid && p.lv == _lv && p.type == _type);
		return rule == null ? 0 : rule.costvalue;
	}

	public void SetCombo(int _combo)
	{
		combo = _combo;
		// A combo of 0 or 1 shows a blank label; a combo of 3 shows "3".
		lbCombo.text = _combo > 1 ? _combo.ToString() : string.Empty;
	}

	/// <summary>
	/// Needs a tile with a building, because bc is used without a null check.
	/// </summary>
	public void Break(CompleteSubNotification _dele)
	{
		SetCombo(0);
		bc.SetBreakBuild(_dele);
		StartCoroutine(CompleteBreak(bc.GetComponentInChildren<Animator>()));
	}

	private IEnumerator CompleteBreak(Animator _anim)
	{
		// The loop yields before its first check, so the animator has a frame to enter the break
		// state. It ends once layer 0 reaches normalizedTime 1, and only then is the building
		// removed.
		do
		{
			yield return null;
		}
		while (_anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);

		bc.CompleteDestroyBuild();
	}

	public void SetRange(bool _select, string _mark_s, string _mark_b)
	{
		// Range and Select are shown one at a time. The two mark sprites are only set in select
		// mode.
		goRange.SetActive(!_select);
		goSelect.SetActive(_select);
		if (_select)
		{
			Util.FindChildRecursive(goSelect, "Sprite_Mark_S").GetComponent<UISprite>().spriteName = _mark_s;
			Util.FindChildRecursive(goSelect, "Sprite_Mark_B").GetComponent<UISprite>().spriteName = _mark_b;
		}
	}

	public void SetRangeOff()
	{
		goRange.SetActive(false);
		goSelect.SetActive(false);
	}

	public void SetPreview(bool _on)
	{
		goPreview.SetActive(_on);
	}

	// 자유 이동 등 타일을 고르는 스킬: 켜진 타일을 누르면 _dele(seq)
	public void SetSkillLand(bool _on, ActiveLandSkillDelegate _dele)
	{
		// Switching off clears the delegate, so a later click falls back to the Select check in
		// OnClick.
		deleLand = _on ? _dele : null;
		goSelect.SetActive(_on);
	}

	private void OnClick()
	{
		// The land-skill delegate wins over target selection. Both depend on state set by
		// TileManager.
		if (deleLand != null)
		{
			deleLand(seq);
		}
		else if (goSelect.activeSelf)
		{
			GameGUIManager.Instance.Click_Target(seq);
		}
	}
}

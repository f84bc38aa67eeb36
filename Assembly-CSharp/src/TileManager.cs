/*
 * Owns the list of board tiles and routes build, ownership, combo and highlight changes to them by
 * seq. Init takes the table rows whose kidx matches the board in list order, so row i is bound to
 * the map object "Tile_i" and gets seq i. The last entry is the middle tile, and the others form
 * the ring used for dice previews. "Mine" means the tile owner equals the logged-in uid. Methods
 * that take a completion delegate call it immediately when the tile has no building. Otherwise
 * they pass it on to the building's animation.
 */
using System.Collections.Generic;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_DataTables.BattleBoards;
using UnityEngine;

/// <summary>
/// 보드 타일 관리. 배틀보드 테이블의 타일 줄(seq 순)을 맵의 Tile_seq 오브젝트에 붙인다.
/// 마지막 타일은 보스가 있는 가운데 타일이고, 나머지가 도는 길이다.
/// </summary>
public class TileManager : MonoBehaviour
{
	private static TileManager _instance;

	public List<TileController> lsTiles = new List<TileController>();

	public static TileManager Instance
	{
		get
		{
			// Uses the TileManager in the scene, or creates an empty object to hold one if none
			// exists.
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(TileManager)) as TileManager;
				if (!_instance)
				{
					var obj = new GameObject();
					obj.name = "TileManager";
					_instance = obj.AddComponent(typeof(TileManager)) as TileManager;
				}
			}
			return _instance;
		}
	}

	public void Init(int _bbidx, int _tileListKey)
	{
		lsTiles.Clear();
		// Row order sets the seq numbers, so tiles must be listed in board order.
		List<BattleBoardTile> tiles = ConfigData.theBattleBoardDataTable.tileList.FindAll(p => p.kidx == _bbidx);
		for (int i = 0; i < tiles.Count; i++)
		{
			TileController tc = Util.FindChildRecursive(GameGUIManager.Instance.map, "Tile_" + i).GetComponent<TileController>();
			tc.Init(i, tiles[i]);
			lsTiles.Add(tc);
		}
	}

	public TileController GetTileController(int _idx)
	{
		// A linear search by seq that returns null when no tile has that seq.
		return lsTiles.Find(p => p.seq == _idx);
	}

	public Transform GetTileTransform(int _idx)
	{
		return GetTileController(_idx).transform;
	}

	public int GetTileCount()
	{
		return lsTiles.Count;
	}

	public int GetMiddleSeq()
	{
		return lsTiles.Count - 1;
	}

	private bool IsMine(long _uid)
	{
		return _uid == MyUserData.instance.srvData.accPrimeIf.uid;
	}

	public int GetBuildingCount_Me()
	{
		// Counts built tiles (level above 0) whose owner is the local user.
		return lsTiles.FindAll(p => p.level > 0 && IsMine(p.owner)).Count;
	}

	public int GetBuildingCount_Other()
	{
		// owner > 0 leaves out tiles that are built but unowned.
		return lsTiles.FindAll(p => p.level > 0 && p.owner > 0 && !IsMine(p.owner)).Count;
	}

	#region 건물

	public void SetBuildTile(Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele)
	{
		TileController tc = GetTileController(_notice.whereTileIdx);
		// A tile with no building gets level 1; any built tile is raised to level 2.
		if (tc.level < 1)
		{
			tc.bc.SetBuildLevel1(_notice, _dele);
		}
		else
		{
			tc.bc.SetBuildLevel2(_notice, _dele);
		}
	}

	public void SetBuildTile(SNotice_SEN_FortressBuild _notice, CompleteSubNotification _dele)
	{
		GetTileController(_notice.fort).bc.SetBuildLevel1(_notice, _dele);
	}

	public void SetBuildTile_Reconnect(Fortress _fort)
	{
		TileController tc = GetTileController(_fort.tileidx);
		// A fortress with lv 0 or below matches neither branch, so nothing is rebuilt.
		if (_fort.lv == 1)
		{
			tc.bc.SetBuildLevel1_Reconnect(_fort.owner, _fort.st, _fort.tileidx);
		}
		if (_fort.lv > 1)
		{
			tc.bc.SetBuildLevel2_Reconnect(_fort.owner, _fort.st, _fort.tileidx);
		}
	}

	public void ClearAllBuild()
	{
		foreach (var tc in lsTiles)
		{
			tc.SetCombo(0);
			if (tc.level > 0)
			{
				tc.bc.SetClearBuild();
			}
		}
		// Runs after every building is cleared, so the count shown is 0.
		GameGUIManager.Instance.UpdateBuildingCount();
	}

	// 건물이 없는 타일은 바꿀 것이 없어 바로 끝낸다.
	public void SetChangeOwnerTile(long _uid, int _seq, CompleteSubNotification _dele = null)
	{
		TileController tc = GetTileController(_seq);
		if (tc.level < 1)
		{
			if (_dele != null)
				_dele();
			return;
		}
		tc.bc.SetBuildColorChange(_uid, _dele);
	}

	public void SetAttibuteUp(long _uid, int _seq, int _st)
	{
		GetTileController(_seq).bc.SetAttributeUp(!IsMine(_uid), _st);
	}

	public void SetAttibuteDown(long _uid, int _seq, int _st)
	{
		GetTileController(_seq).bc.SetAttributeDown(!IsMine(_uid), _st);
	}

	// _level 은 결과 레벨. 0 이 되면 건물이 부서진다.
	public void LevelDownBuild(long _uid, int _seq, int _level, CompleteSubNotification _dele)
	{
		TileController tc = GetTileController(_seq);
		if (_level < 1)
		{
			DestroyBuild(_seq, _dele);
			return;
		}
		// The owner is left as it was, and the building is redrawn at level 1 with the tile's
		// level 1 strength.
		tc.bc.SetBuildLevel1(IsMine(tc.owner), tc.att1, _dele);
	}

	public void LevelUpBuild(long _uid, int _seq, int _level, CompleteSubNotification _dele)
	{
		TileController tc = GetTileController(_seq);
		// The owner is set before the build call, so IsMine already sees the new uid.
		tc.bc.owner = _uid;
		if (_level > 1)
		{
			tc.bc.SetBuildLevel2(IsMine(_uid), tc.att2, _dele);
		}
		else
		{
			tc.bc.SetBuildLevel1(IsMine(_uid), tc.att1, _dele);
		}
	}

	public void DestroyBuild(int _seq, CompleteSubNotification _dele)
	{
		TileController tc = GetTileController(_seq);
		if (tc.level < 1)
		{
			// Unlike SetChangeOwnerTile, _dele is called without a null check, so callers must
			// pass one.
			_dele();
			return;
		}
		tc.Break(_dele);
	}

	public void AllDestroyBuild(long _uid, DeleGenericNoParam _dele)
	{
		List<TileController> list = lsTiles.FindAll(p => p.level > 0 && p.owner == _uid);
		int count = list.Count;
		if (count < 1)
		{
			_dele();
			return;
		}
		foreach (var tc in list)
		{
			// All breaks share one counter. With 3 buildings it goes 3→2→1→0, and only the last
			// completion calls _dele.
			tc.Break(() =>
			{
				if (--count < 1)
					_dele();
			});
		}
	}

	public void SetCombo(long _owner, int _idx, int _combo, int _combostat)
	{
		GetTileController(_idx).SetCombo(_combo);
	}

	#endregion

	#region 표시

	// 주사위 두 개로 갈 수 있는 타일(2~12칸 앞) 미리보기
	public void SetDicePreview_On(int _seq)
	{
		// The middle tile is left out of the ring. With 25 tiles, ring is 24, and from seq 20 the
		// lit tiles are 22, 23 and 0 through 8.
		int ring = lsTiles.Count - 1;
		for (int i = 2; i <= 12; i++)
		{
			GetTileController((_seq + i) % ring).SetPreview(true);
		}
	}

	public void SetDicePreview_Off()
	{
		foreach (var tc in lsTiles)
		{
			tc.SetPreview(false);
		}
	}

	public void SetSkillLand(List<int> _tiles, ActiveLandSkillDelegate _dele)
	{
		foreach (var idx in _tiles)
		{
			// Only the listed tiles are switched on. Switching off goes through
			// SetSkillLandAll(false, …).
			GetTileController(idx).SetSkillLand(true, _dele);
		}
	}

	public void SetSkillLandAll(bool _on, ActiveLandSkillDelegate _dele)
	{
		foreach (var tc in lsTiles)
		{
			tc.SetSkillLand(_on, _dele);
		}
	}

	public void SetTileSelect(int _idx, string _mark_s, string _mark_b, bool _isTuto)
	{
		GetTileController(_idx).SetRange(true, _mark_s, _mark_b);
	}

	public void SetTileRange(int _idx, bool _isTuto)
	{
		GetTileController(_idx).SetRange(false, null, null);
	}

	public void SetTileRangeOff()
	{
		foreach (var tc in lsTiles)
		{
			tc.SetRangeOff();
		}
	}

	#endregion
}

/*
 * Static helpers shared across the client. They cover logging, caption lookup, child search by
 * name, transform placement, cached WaitForSeconds, skill range bit masks, time strings, and timed
 * particle effects. They also read card data: owned cards come from the check-in data in
 * MyUserData, and card and level stats come from the ConfigData tables. Lookups that find nothing
 * return 0, null, an empty string or -1, depending on the helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables.UserAssets;

[Flags]
public enum LogOption
{
	log = 0,
	Console = 0,
	Color = 0,
	LOG_3 = 0,
	Timestamp = 1,
	onlyOne = 2,
	error = 4,
	Error = error,
	LOGERROR = error,
}

public static class Util
{
	public static StringBuilder sb = new StringBuilder();

	/// <summary>
	/// Messages already logged with the onlyOne option.
	/// </summary>
	static HashSet<string> logOnce = new HashSet<string>();
	/// <summary>
	/// One WaitForSeconds per distinct delay, shared by every caller.
	/// </summary>
	static Dictionary<float, WaitForSeconds> dicWait = new Dictionary<float, WaitForSeconds>();

	public static void Log<T>(T _msg, string _color)
	{
		// LogOption.Color has no flag bits set, so only the color changes the output.
		Log(_msg, LogOption.Color, _color);
	}

	public static void Log<T>(T _msg, LogOption _option = LogOption.log, string _color = null)
	{
		string msg = _msg == null ? "null" : _msg.ToString();
		// The duplicate check uses the text before the timestamp is added, so repeats still match.
		if ((_option & LogOption.onlyOne) != 0 && !logOnce.Add(msg))
			return;
		if ((_option & LogOption.Timestamp) != 0)
			msg = DateTime.Now.ToString("HH:mm:ss.fff ") + msg;
		if (!string.IsNullOrEmpty(_color))
			msg = string.Format("<color=#{0}>{1}</color>", _color, msg);

		if ((_option & LogOption.error) != 0)
			Debug.LogError(msg);
		else
			Debug.Log(msg);
	}

	public static string GetCaption(string _key)
	{
		string text;
		if (ConfigData.theCaptionDataTable.dic_caption.TryGetValue(_key, out text))
			return text;
		// Falls back to the key itself, so a missing caption shows its key rather than nothing.
		return _key;
	}

	// 바로 아래 자식부터, 다음은 자식마다 그 아래를 찾는다. 어디에도 없을 때만 Find 에 맡긴다.
	public static Transform FindChildRecursive(Transform _tr, string _name)
	{
		Transform found = FindDescendant(_tr, _name);
		// Transform.Find also accepts a "a/b" path, which FindDescendant doesn't handle.
		return found != null ? found : _tr.Find(_name);
	}

	private static Transform FindDescendant(Transform _tr, string _name)
	{
		// Checks every direct child before going deeper, so a near match wins over a deeper one in
		// an earlier branch.
		for (int i = 0; i < _tr.childCount; i++)
		{
			if (_tr.GetChild(i).name == _name)
				return _tr.GetChild(i);
		}
		for (int i = 0; i < _tr.childCount; i++)
		{
			Transform found = FindDescendant(_tr.GetChild(i), _name);
			if (found != null)
				return found;
		}
		return null;
	}

	public static GameObject FindChildRecursive(GameObject _go, string _name)
	{
		Transform found = FindChildRecursive(_go.transform, _name);
		return found == null ? null : found.gameObject;
	}

	public static void AttachTransform(GameObject _go, Transform _parent)
	{
		Transform tr = _go.transform;
		// Setting parent this way keeps the world position, so the local values are reset next to
		// snap the object onto the parent.
		tr.parent = _parent;
		tr.localPosition = Vector3.zero;
		tr.localRotation = Quaternion.identity;
		tr.localScale = Vector3.one;
	}

	public static void ChangeLayersRecursively(Transform _tr, string _layerName)
	{
		_tr.gameObject.layer = LayerMask.NameToLayer(_layerName);
		for (int i = 0; i < _tr.childCount; i++)
			ChangeLayersRecursively(_tr.GetChild(i), _layerName);
	}

	public static WaitForSeconds GetWaitForSeconds(float _sec)
	{
		WaitForSeconds wait;
		// Reusing one instance per delay avoids a new allocation on every yield.
		if (!dicWait.TryGetValue(_sec, out wait))
			dicWait[_sec] = wait = new WaitForSeconds(_sec);
		return wait;
	}

	public static EventDelegate.Parameter MakeParameter(UnityEngine.Object _obj, Type _type)
	{
		EventDelegate.Parameter param = new EventDelegate.Parameter();
		param.obj = _obj;
		return param;
	}

	// UI 루트 아래 좌표 (루트 바로 아래까지 localPosition 합)
	public static Vector3 GetPosLocal(Transform _tr)
	{
		Vector3 pos = Vector3.zero;
		// Stops before the object with no parent, so the root's own offset is left out. Only
		// positions are summed; parent scale and rotation are ignored. A child at (10,0,0) under a
		// panel at (5,5,0) gives (15,5,0).
		for (Transform tr = _tr; tr != null && tr.parent != null; tr = tr.parent)
			pos += tr.localPosition;
		return pos;
	}

	public static Vector3 GetPosGoalLocal(Transform _goal, Transform _parent)
	{
		// The local offset that places something under _parent at _goal's position.
		return GetPosLocal(_goal) - GetPosLocal(_parent);
	}

	public static Vector3 GetPosGoalLocal_BeforeGoal(Transform _goal, Transform _parent)
	{
		return GetPosLocal(_goal.parent) - GetPosLocal(_parent);
	}

	// bit k = 선장 타일에서 k - 15 칸
	public static int CalculateRange(SkillEffect_RangeType _type, string _info)
	{
		switch (_type)
		{
		case SkillEffect_RangeType.all:
			// -1 sets every bit, covering all offsets.
			return -1;
		case SkillEffect_RangeType.cur:
		case SkillEffect_RangeType.self:
			// Bit 15 is offset 0, the captain's own tile.
			return 1 << 15;
		}
		int range = 0;
		// Empty entries are skipped, and a non-number throws from int.Parse. "-1,2" sets bits 14
		// and 17, giving 147456. Offsets from -15 to 16 fit in the int. C# masks shift counts to 5
		// bits, so offsets beyond that alias onto other bits.
		foreach (string offset in _info.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			range |= 1 << (int.Parse(offset) + 15);
		return range;
	}

	public static string GetStringTimerUnit_Day(long _sec)
	{
		// Negative values show as 00:00:00.
		if (_sec < 0)
			_sec = 0;
		TimeSpan ts = TimeSpan.FromSeconds(_sec);
		// 90061 seconds gives "1d 01:01:01"; 3725 gives "01:02:05".
		if (ts.Days > 0)
			return string.Format("{0}d {1:00}:{2:00}:{3:00}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
	}

	public static void ShowSkillEffect(string _name, Transform _tr, int _order, DeleGenericNoParam _complete = null, bool _option = false)
	{
		ShowSkillEffect(null, _name, _tr, _order, _complete, _option);
	}

	// _start 는 이펙트를 띄울 때, _complete 는 이펙트가 끝난 뒤(이펙트는 지운다)
	public static void ShowSkillEffect(DeleGenericNoParam _start, string _name, Transform _tr, int _order, DeleGenericNoParam _complete, bool _option = false)
	{
		GameObject go = MakeEffect(_name, _tr, _order);
		if (_start != null)
			_start();
		// Util is static, so the coroutine runs on ObjectLoader. _start fires even when the effect
		// failed to load.
		ObjectLoader.Instance.StartCoroutine(PlayEffect(go, _complete, true));
	}

	// 전투 버프 이펙트: 페이지가 내릴 때까지 남는다
	public static void ShowSkillEffect_BattleBuff(string _name, Transform _tr, int _order, DeleGenericNoParam _complete = null)
	{
		ObjectLoader.Instance.StartCoroutine(PlayEffect(MakeEffect(_name, _tr, _order), _complete, false));
	}

	static GameObject MakeEffect(string _name, Transform _tr, int _order)
	{
		GameObject go = ObjectLoader.Instance.MakeGO(_name);
		if (go == null)
			return null;
		AttachTransform(go, _tr);
		foreach (ParticleSystem ps in go.GetComponentsInChildren<ParticleSystem>(true))
			ps.GetComponent<Renderer>().sortingOrder = _order;
		return go;
	}

	static IEnumerator PlayEffect(GameObject _go, DeleGenericNoParam _complete, bool _remove)
	{
		float time = 0f;
		// Waits as long as the longest main duration among the particle systems, including
		// inactive ones. If the effect failed to load, it waits 0 seconds and still calls
		// _complete.
		if (_go != null)
			foreach (ParticleSystem ps in _go.GetComponentsInChildren<ParticleSystem>(true))
				time = Mathf.Max(time, ps.main.duration);
		yield return GetWaitForSeconds(time);

		if (_complete != null)
			_complete();
		if (_remove && _go != null)
			ObjectLoader.Instance.Unload(_go);
	}

	#region Card

	static CardItem GetMyCard_ID(int _id)
	{
		Response_CheckIn data = MyUserData.instance.srvData;
		// Lists are searched in order (captain, ship, crew, dice), and the first ID match wins.
		CardItem card = data.captainCardList.Find(p => p.ID == _id);
		if (card == null) card = data.shipCardList.Find(p => p.ID == _id);
		if (card == null) card = data.crewCardList.Find(p => p.ID == _id);
		if (card == null) card = data.diceList.Find(p => p.ID == _id);
		return card;
	}

	static CardItem GetMyCard_SID(RewardType _type, long _sid)
	{
		Response_CheckIn data = MyUserData.instance.srvData;
		if (_type == RewardType.Reward_ITM_ShipCard)
			return data.shipCardList.Find(p => p.SID == _sid);
		if (_type == RewardType.Reward_ITM_CrewCard)
			return data.crewCardList.Find(p => p.SID == _sid);
		if (_type == RewardType.Reward_ITM_MovingDice)
			return data.diceList.Find(p => p.SID == _sid);
		// Any reward type not listed above is looked up in the captain list.
		return data.captainCardList.Find(p => p.SID == _sid);
	}

	public static bool IsMyCard_ID(int _id)
	{
		return GetMyCard_ID(_id) != null;
	}

	public static bool IsMyDeckCard_ID(int _id)
	{
		CardItem card = GetMyCard_ID(_id);
		if (card == null)
			return false;
		// deckid is 1-based, and the slots hold card SIDs (dice_sid for dice slots).
		DeckData deck = MyUserData.instance.srvData.deckList[MyUserData.instance.deckid - 1].deckdata;
		return deck.captainSlots.Exists(p => p.card_sid == card.SID) || deck.shipSlots.Exists(p => p.card_sid == card.SID)
			|| deck.crewSlots.Exists(p => p.card_sid == card.SID) || deck.mdiceSlots.Exists(p => p.dice_sid == card.SID);
	}

	public static int GetCardID_SID(RewardType _type, long _sid)
	{
		CardItem card = GetMyCard_SID(_type, _sid);
		return card == null ? 0 : card.ID;
	}

	public static int GetCardLevel_ID(int _id)
	{
		CardItem card = GetMyCard_ID(_id);
		return card == null ? 0 : card.Lv;
	}

	public static int GetCardLevel_SID(RewardType _type, long _sid)
	{
		CardItem card = GetMyCard_SID(_type, _sid);
		return card == null ? 0 : card.Lv;
	}

	public static int GetCardCurCount_ID(int _id)
	{
		CardItem card = GetMyCard_ID(_id);
		return card == null ? 0 : card.Cnt;
	}

	static CardDesc GetCardDesc(int _id)
	{
		CardDesc desc = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == _id);
		if (desc == null) desc = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == _id);
		if (desc == null) desc = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _id);
		return desc;
	}

	public static string GetCardName_ID(int _id)
	{
		CardDesc desc = GetCardDesc(_id);
		if (desc != null)
			return GetCaption(desc.c_name);
		MoveDiceDesc dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _id);
		return dice == null ? string.Empty : GetCaption(dice.name);
	}

	public static string GetCardIcon_ID(int _id)
	{
		CardDesc desc = GetCardDesc(_id);
		if (desc != null)
			return desc.icon;
		MoveDiceDesc dice = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _id);
		return dice == null ? string.Empty : dice.icon;
	}

	public static string GetCardIcon_SID(RewardType _type, long _sid)
	{
		return GetCardIcon_ID(GetCardID_SID(_type, _sid));
	}

	public static int GetCardGrade_ID(int _id)
	{
		CardDesc desc = GetCardDesc(_id);
		return desc == null ? 0 : desc.grade;
	}

	public static int GetCardGrade_SID(RewardType _type, long _sid)
	{
		return GetCardGrade_ID(GetCardID_SID(_type, _sid));
	}

	public static int GetCardBBID_ID(int _id)
	{
		CardDesc desc = GetCardDesc(_id);
		return desc == null ? 0 : desc.bb_id;
	}

	// 등급 1~4 -> gacha_card_open_00~03
	public static string GetCardOpenAnimName_ID(int _id)
	{
		// Grade 1 gives "gacha_card_open_00" and grade 4 gives "_03". A missing card (grade 0)
		// clamps to "_00".
		return string.Format("gacha_card_open_{0:00}", Mathf.Clamp(GetCardGrade_ID(_id) - 1, 0, 3));
	}

	// 최대치를 넘어 골드로 바뀐 카드 수
	public static int GetCardCount_TransCoin(int _id, int _goldTrans)
	{
		CardDesc desc = GetCardDesc(_id);
		// Integer division: with trans_gold 50 and 175 gold, the result is 3. A trans_gold below 1
		// returns 0 instead of dividing.
		return desc == null || desc.trans_gold < 1 ? 0 : _goldTrans / desc.trans_gold;
	}

	// 카드 레벨 행의 값 (행이 없거나 그 종류에 없는 값이면 -1)
	static int GetLevelStat(int _id, int _lv, Func<CaptainCardLevelStatDesc, int> _captain, Func<ShipCardLevelStatDesc, int> _ship, Func<CrewCardLevelStatDesc, int> _crew)
	{
		// Captain and crew rows are keyed by clv, ship rows by lv. The first table with a matching
		// row decides which selector runs.
		CaptainCardLevelStatDesc captain = ConfigData.theCaptainCardDataTable.card_lvlist.Find(p => p.cidx == _id && p.clv == _lv);
		if (captain != null)
			return _captain(captain);
		ShipCardLevelStatDesc ship = ConfigData.theShipCardDataTable.card_lvlist.Find(p => p.cidx == _id && p.lv == _lv);
		if (ship != null)
			return _ship(ship);
		CrewCardLevelStatDesc crew = ConfigData.theCrewCardDataTable.card_lvlist.Find(p => p.cidx == _id && p.clv == _lv);
		// A null _crew selector makes crew cards return -1, as in the charge-up helpers.
		return crew == null || _crew == null ? -1 : _crew(crew);
	}

	// 선장, 선원은 HP, 배는 인게임 골드
	public static int GetCardHPGOLD_ID_Level(int _id, int _lv)
	{
		return GetLevelStat(_id, _lv, p => p.maxhp, p => p.ingame_gold, p => p.maxhp);
	}

	public static int GetCardHPGOLD_ID(int _id)
	{
		// An unowned card has level 0, so its level 0 row is looked up.
		return GetCardHPGOLD_ID_Level(_id, GetCardLevel_ID(_id));
	}

	public static int GetCardLv1HPGOLD_ID(int _id)
	{
		return GetCardHPGOLD_ID_Level(_id, 1);
	}

	public static int GetCardHPGOLD_SID(RewardType _type, long _sid)
	{
		return GetCardHPGOLD_ID_Level(GetCardID_SID(_type, _sid), GetCardLevel_SID(_type, _sid));
	}

	public static int GetCardChargUP_ID(int _id)
	{
		return GetLevelStat(_id, GetCardLevel_ID(_id), p => p.as_chargup, p => p.as_chargup, null);
	}

	public static int GetCardLv1ChargUP_ID(int _id)
	{
		return GetLevelStat(_id, 1, p => p.as_chargup, p => p.as_chargup, null);
	}

	public static int GetCardCurSkill_ID(int _id)
	{
		return GetLevelStat(_id, GetCardLevel_ID(_id), p => p.as_id, p => p.as_id, p => p.as_id);
	}

	public static int GetCardLv1Skill_ID(int _id)
	{
		return GetLevelStat(_id, 1, p => p.as_id, p => p.as_id, p => p.as_id);
	}

	// _lv 로 올리는 데 드는 카드 수
	static int GetCardUpCount(int _id, int _lv)
	{
		return GetLevelStat(_id, _lv, p => p.up_count, p => p.up_count, p => p.up_count);
	}

	public static int GetCardMaxCount_ID(int _id)
	{
		// Cards needed for the next level. At the highest level no row exists, so the result is
		// -1.
		return GetCardUpCount(_id, GetCardLevel_ID(_id) + 1);
	}

	public static int GetCardUpgradePrice_ID(int _id)
	{
		return GetLevelStat(_id, GetCardLevel_ID(_id) + 1, p => p.up_gold, p => p.up_gold, p => p.up_gold);
	}

	// 최대 레벨까지 더 받을 수 있는 카드 수
	public static int GetRemainCardCount(int _id)
	{
		int remain = -GetCardCurCount_ID(_id);
		// The loop sums up_count level by level until a level has no row, which returns -1. At
		// level 2 with 3 cards, and rows of 4 and 10 for levels 3 and 4, the result is 14 − 3 =
		// 11.
		for (int lv = GetCardLevel_ID(_id) + 1; GetCardUpCount(_id, lv) >= 0; lv++)
			remain += GetCardUpCount(_id, lv);
		return Mathf.Max(remain, 0);
	}

	static int GetCardInGameGold(int _id, int _lv)
	{
		return GetLevelStat(_id, _lv, p => p.ingame_gold, p => p.ingame_gold, p => p.ingame_gold);
	}

	public static int GetCardChangeGold_ID(int _id)
	{
		return GetCardInGameGold(_id, GetCardLevel_ID(_id));
	}

	// 다음 레벨로 올릴 때 늘어나는 인게임 골드
	public static int GetCardChangeUpGold_ID(int _id)
	{
		int lv = GetCardLevel_ID(_id);
		// Both levels go through the same lookup, so a missing row adds its -1 to the difference.
		return GetCardInGameGold(_id, lv + 1) - GetCardInGameGold(_id, lv);
	}

	#endregion
}

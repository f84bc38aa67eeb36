/*
 * Builds the lobby deck screen. SetDisplay makes one card per table entry for captains, ships,
 * crews and move dice, then overlays the cards the player owns, and Refresh_Deck fills the top
 * slots from the current deck. Selection has two states: focus is the card whose panel is open,
 * and use is the card chosen for placing. CardUseClick sets use and lights the slots of its type,
 * and tapping one of those slots sends Request_Deck_Save. deckid counts from 1, so each deck list
 * lookup subtracts 1.
 */
using System.Collections.Generic;
using DLL_Common.Constraints;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using UnityEngine;

/// <summary>
/// 로비의 덱 화면. 위는 쓰고 있는 덱의 칸(선장, 배, 주사위, 선원), 아래는 종류별 카드 목록.
/// 목록 카드를 누르면 선택 패널이 뜨고, 사용을 누른 뒤 같은 종류의 덱 칸을 누르면 그 칸에 넣도록 서버에 저장한다.
/// </summary>
public class DeckController : MonoBehaviour
{
	public UILabel lbTotalGOLD;
	public UIGrid gridCrew;
	/// <summary>
	/// Filled in Awake with Deck_CrewSlot_Max objects named Slot_Crew_1 onward.
	/// </summary>
	public List<GameObject> slots_crew = new List<GameObject>();

	private UILabel lbTotalHP;
	private UIGrid gridCaptain;
	private UIGrid gridShip;
	private UIGrid gridDice;
	private GameObject slot_captain;
	private GameObject slot_ship;
	private GameObject slot_dice;
	/// <summary>
	/// Every list card across all four grids; SetMyCard and CardUseClick find cards here by index.
	/// </summary>
	private List<CardController> lsCards = new List<CardController>();
	/// <summary>
	/// One card per slot object, made on first request so each slot holds exactly one.
	/// </summary>
	private Dictionary<GameObject, CardController> slotCards = new Dictionary<GameObject, CardController>();
	private CardController focus;
	private CardController use;
	private bool tutorial;

	private void Awake()
	{
		lbTotalHP = Util.FindChildRecursive(gameObject, "Label_Total_HP").GetComponent<UILabel>();
		lbTotalGOLD = Util.FindChildRecursive(gameObject, "Label_Total_GOLD").GetComponent<UILabel>();
		gridCaptain = Util.FindChildRecursive(gameObject, "Grid_Captain").GetComponent<UIGrid>();
		gridShip = Util.FindChildRecursive(gameObject, "Grid_Ship").GetComponent<UIGrid>();
		gridCrew = Util.FindChildRecursive(gameObject, "Grid_Crew").GetComponent<UIGrid>();
		gridDice = Util.FindChildRecursive(gameObject, "Grid_Dice").GetComponent<UIGrid>();
		slot_captain = Util.FindChildRecursive(gameObject, "Slot_Captain");
		slot_ship = Util.FindChildRecursive(gameObject, "Slot_Ship");
		slot_dice = Util.FindChildRecursive(gameObject, "Slot_Dice");
		// Clearing first leaves exactly Deck_CrewSlot_Max found slots in the list.
		slots_crew.Clear();
		for (int i = 0; i < CommonConstraints.Deck_CrewSlot_Max; i++)
		{
			slots_crew.Add(Util.FindChildRecursive(gameObject, "Slot_Crew_" + (i + 1)));
		}
	}

	public void SetDisplay()
	{
		foreach (var card in ConfigData.theCaptainCardDataTable.card_list)
			MakeCard(gridCaptain.transform, lsCards).InitCard(card, this);
		foreach (var card in ConfigData.theShipCardDataTable.card_list)
			MakeCard(gridShip.transform, lsCards).InitCard(card, this);
		foreach (var card in ConfigData.theCrewCardDataTable.card_list)
			MakeCard(gridCrew.transform, lsCards).InitCard(card, this);
		foreach (var card in ConfigData.theDiceDataTable.movedice_list)
			MakeCard(gridDice.transform, lsCards).InitCard(card, this);

		Response_CheckIn data = MyUserData.instance.srvData;
		// Owned cards update the list card with the same ID; an owned card with no match is
		// skipped.
		data.captainCardList.ForEach(p => SetMyCard(p));
		data.shipCardList.ForEach(p => SetMyCard(p));
		data.crewCardList.ForEach(p => SetMyCard(p));
		data.diceList.ForEach(p => SetMyCard(p));

		// Repositioning runs after all cards are added, so each grid is laid out only once.
		gridCaptain.Reposition();
		gridShip.Reposition();
		gridCrew.Reposition();
		gridDice.Reposition();

		Refresh_Deck();
	}

	private CardController MakeCard(Transform _parent, List<CardController> _list)
	{
		GameObject go = ObjectLoader.Instance.MakeGO("UI/Lobby/Deck_Character");
		Util.AttachTransform(go, _parent);
		CardController card = go.GetComponent<CardController>();
		if (_list != null)
			_list.Add(card);
		return card;
	}

	private void SetMyCard(CardItem _card)
	{
		// Matching compares the card ID to index, so the table cards must already exist, which
		// SetDisplay ensures.
		CardController card = lsCards.Find(p => p.index == _card.ID);
		if (card == null)
			return;
		// Dice items are cast so the DiceItem overload of CardController.SetMyCard is chosen.
		if (_card is DiceItem)
			card.SetMyCard((DiceItem)_card);
		else
			card.SetMyCard(_card);
	}

	public void UpdateCard(CardItem _card)
	{
		SetMyCard(_card);
		// Totals are refreshed for the current deck, whose list index is deckid - 1.
		Refresh_HP_Gold_Total(MyUserData.instance.deckid - 1);
	}

	#region 덱 칸

	public void Refresh_Deck()
	{
		DeckData deck = MyUserData.instance.srvData.deckList[MyUserData.instance.deckid - 1].deckdata;

		// Captain, ship and dice use only slot 0. Crew slots fill up to the smaller of the slot
		// count and the deck's crew list.
		SetSlot(slot_captain, deck.captainSlots[0], "captain");
		SetSlot(slot_ship, deck.shipSlots[0], "ship");
		for (int i = 0; i < slots_crew.Count && i < deck.crewSlots.Count; i++)
			SetSlot(slots_crew[i], deck.crewSlots[i], "crew");

		CardController dice = GetSlotCard(slot_dice);
		// The dice slot is set only when the deck has a dice (sid above 0), and its active state
		// is not changed here.
		if (deck.mdiceSlots[0].dice_sid > 0)
			dice.SetMyDeck(deck.mdiceSlots[0], this, "dice");

		foreach (var card in lsCards)
		{
			// Each list card is marked by whether its ID is in the current deck.
			if (Util.IsMyDeckCard_ID(card.index))
				card.SetInMyDeckOn();
			else
				card.SetInMyDeckOff();
		}

		Refresh_HP_Gold_Total(MyUserData.instance.deckid - 1);
	}

	private void SetSlot(GameObject _slot, DeckData.CardSlot _data, string _type)
	{
		CardController card = GetSlotCard(_slot);
		// An empty slot (sid 0) hides its card but still records type and seq, which
		// OnClickDeckMyCard needs to save a card into that slot.
		card.gameObject.SetActive(_data.card_sid > 0);
		card.type = _type;
		card.seq = _data.idx;
		if (_data.card_sid > 0)
			card.SetMyDeck(_data, this, _type);
	}

	private CardController GetSlotCard(GameObject _slot)
	{
		CardController card;
		if (!slotCards.TryGetValue(_slot, out card))
		{
			// Made with a null list, so slot cards stay out of lsCards and CardUseClick never
			// finds them.
			slotCards[_slot] = card = MakeCard(_slot.transform, null);
			// 선원 칸은 비어 있어도(카드가 꺼져 있어도) 칸의 버튼으로 카드를 받는다.
			if (slots_crew.Contains(_slot))
			{
				EventDelegate ed = new EventDelegate(this, "OnClickDeckMyCard");
				// The slot card is bound as the click parameter, so the handler receives it even
				// while it is hidden.
				ed.parameters[0] = Util.MakeParameter(card, typeof(CardController));
				Util.FindChildRecursive(_slot, "Button_Slot").GetComponent<UIButton>().onClick.Add(ed);
			}
		}
		return card;
	}

	// 체력은 덱의 선장과 선원, 인게임 골드는 가진 모든 카드(기본값에서 최대값까지)
	public void Refresh_HP_Gold_Total(int _deckIndex)
	{
		Response_CheckIn data = MyUserData.instance.srvData;
		DeckData deck = data.deckList[_deckIndex].deckdata;

		int hp = 0;
		// Negative hp lookups count as 0, e.g. a captain of 30 and crews of 10, -1 and 5 give 45.
		deck.captainSlots.ForEach(p => hp += Mathf.Max(Util.GetCardHPGOLD_SID(RewardType.Reward_ITM_CaptainCard, p.card_sid), 0));
		deck.crewSlots.ForEach(p => hp += Mathf.Max(Util.GetCardHPGOLD_SID(RewardType.Reward_ITM_CrewCard, p.card_sid), 0));

		// Gold starts at BaseValue_InGameGold, adds each owned captain, ship and crew card's
		// change gold (negatives count as 0) and is capped at BaseValue_InGameGold_Max. Dice add
		// nothing.
		long gold = CommonConstraints.BaseValue_InGameGold;
		data.captainCardList.ForEach(p => gold += Mathf.Max(Util.GetCardChangeGold_ID(p.ID), 0));
		data.shipCardList.ForEach(p => gold += Mathf.Max(Util.GetCardChangeGold_ID(p.ID), 0));
		data.crewCardList.ForEach(p => gold += Mathf.Max(Util.GetCardChangeGold_ID(p.ID), 0));
		if (gold > CommonConstraints.BaseValue_InGameGold_Max)
			gold = CommonConstraints.BaseValue_InGameGold_Max;

		lbTotalHP.text = hp.ToString();
		lbTotalGOLD.text = gold.ToString("N0");
	}

	#endregion

	// 다음 레벨에 필요한 장수를 모은 카드 수
	public int GetUpgradeCardCount()
	{
		int count = 0;
		Response_CheckIn data = MyUserData.instance.srvData;
		foreach (CardItem card in data.captainCardList)
			if (IsUpgrade(card)) count++;
		foreach (CardItem card in data.shipCardList)
			if (IsUpgrade(card)) count++;
		foreach (CardItem card in data.crewCardList)
			if (IsUpgrade(card)) count++;
		return count;
	}

	private bool IsUpgrade(CardItem _card)
	{
		int max = Util.GetCardMaxCount_ID(_card.ID);
		// Cards with a max of 0 or less never count, e.g. 10 of 10 counts and 9 of 10 does not.
		return max > 0 && _card.Cnt >= max;
	}

	public void ShowGainGameGold(long _gold)
	{
		Util.FindChildRecursive(gameObject, "Label_Gain_Gold").GetComponent<UILabel>().text = "+" + _gold.ToString("N0");
		GetComponentInChildren<Animator>().Play("deck_gain_gold", 0, 0f);
	}

	#region 누르기

	private void SetFocus(CardController _card)
	{
		// The old focus is switched off first, so only one card shows focus at a time.
		if (focus != null)
			focus.SetFocusOff();
		focus = _card;
		if (focus != null)
			focus.SetFocusOn();
	}

	private void OnClickDeckListCard(CardController _card)
	{
		SetUse(null);
		// In the tutorial, a second tap on the focused card keeps it focused instead of closing
		// its panel.
		if (tutorial && focus == _card)
			return;
		SetFocus(focus == _card ? null : _card);
	}

	// 사용 중이면 같은 종류의 칸에 넣고, 아니면 칸의 카드를 고른다.
	private void OnClickDeckMyCard(CardController _card)
	{
		// With no card chosen for placing, or with a slot of another type, the tap only toggles
		// focus on the slot card.
		if (use == null || use.type != _card.type)
		{
			SetUse(null);
			SetFocus(focus == _card ? null : _card);
			return;
		}

		Request_Deck_Save send = new Request_Deck_Save();
		send.deck_idx = MyUserData.instance.deckid;
		send.deckCategory = GetCategory(_card.type);
		// seq is the slot's idx from the deck data and sid is the chosen card's sid. The local
		// deck is not changed here.
		send.idx = _card.seq;
		send.sid = use.sid;
		WebSocketManager.instance.SendBinData(LobbyProtocolType.Request_Deck_Save, send);
		// Clears the chosen card and every slot highlight once the request is sent.
		SetUse(null);
	}

	// 선택 패널의 사용: 그 카드를 넣을 수 있는 덱 칸을 띄운다.
	public void CardUseClick(int _index)
	{
		SetFocus(null);
		// If no card has this index, use becomes null and every slot highlight turns off.
		SetUse(lsCards.Find(p => p.index == _index));
	}

	private void SetUse(CardController _card)
	{
		use = _card;
		foreach (var slot in slotCards.Values)
		{
			// Slots are matched to the chosen card by their type string.
			if (use != null && slot.type == use.type)
				slot.SetUseOn();
			else
				slot.SetUseOff();
		}
	}

	private RewardType GetCategory(string _type)
	{
		switch (_type)
		{
		case "captain":
			return RewardType.Reward_ITM_CaptainCard;
		case "ship":
			return RewardType.Reward_ITM_ShipCard;
		case "crew":
			return RewardType.Reward_ITM_CrewCard;
		// Any other type string, dice included, maps to moving dice.
		default:
			return RewardType.Reward_ITM_MovingDice;
		}
	}

	#endregion

	#region 튜토리얼

	public void SetTutorial(bool _on)
	{
		tutorial = _on;
	}

	// 목록을 선원 카드 쪽으로 옮긴다.
	public void MoveCrew()
	{
		Transform list = gridCrew.transform.parent;
		SpringPanel sp = list.GetComponent<SpringPanel>();
		if (sp == null)
			sp = list.gameObject.AddComponent<SpringPanel>();
		// Negating the crew grid's local y scrolls its top to the panel, e.g. a grid at y -800
		// gives target y 800.
		sp.target = new Vector3(0f, -gridCrew.transform.localPosition.y, 0f);
		sp.enabled = true;
	}

	#endregion
}

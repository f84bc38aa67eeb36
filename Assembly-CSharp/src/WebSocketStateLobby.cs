/*
 * Handles lobby traffic while the player is in the lobby. Public Request_ methods build a request
 * and send it through WebSocketManager. Replies come back from the manager's FixedUpdate into
 * BinaryReceived, which only sees replies whose rt is Success. Each Handle_ method parses its
 * reply, writes the result into MyUserData (mostly srvData, srvShop and the leaderboard caches),
 * then refreshes LobbyGUIManager or sends a message to a named page. Rewards share UpdateAssets,
 * which merges changed currencies, tickets, cards and dice into srvData. Three requests keep
 * caller data in fields until their reply arrives.
 */
using System.Collections.Generic;
using DLL_Common.Adventure;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_Common.UserAssets;
using DLL_DataTables.DropContainers;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 로비에 있는 동안의 상태. Request_ 는 요청을 보내고, 응답이 오면 MyUserData 를 갱신한 뒤
/// 그 응답을 기다리는 페이지나 로비 매니저로 넘긴다.
/// </summary>
public class WebSocketStateLobby : WebSocketState
{
	/// <summary>
	/// There is one shared instance, created on first access through Instance, and WebSocketManager
	/// compares its state against it.
	/// </summary>
	private static volatile WebSocketStateLobby instance;

	private WebSocketStateLobby() { }

	public static WebSocketStateLobby Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new WebSocketStateLobby();
			}

			return instance;
		}
	}

	// 응답이 오면 부를 호출자의 콜백
	private DeleGenericNoParam dele_checkdate;
	/// <summary>
	/// Each of these fields holds one slot: a second request sent before the first reply overwrites
	/// it, and the reply then uses the later value.
	/// </summary>
	private DeleGenericOneParam<long> dele_prepare;
	/// <summary>
	/// Kept until the reply arrives because the nickname written into srvData comes from here, not
	/// from the reply.
	/// </summary>
	private string change_nick;

	/// <summary>
	/// The manager has already sent non-Success replies to its error path, so each case here only
	/// handles a successful result.
	/// </summary>
	public override void BinaryReceived(LobbyProtocolType _type, string _json)
	{
		switch (_type)
		{
			case LobbyProtocolType.Response_RefreshLobby: Handle_Response_RefreshLobby(ref _json); break;
			case LobbyProtocolType.Response_Shop_Enter: Handle_Response_Shop_Enter(ref _json); break;
			case LobbyProtocolType.Response_Complete_LB_Tutorial: Handle_Response_Complete_LB_Tutorial(ref _json); break;
			// The attendance list and the attendance notice both open the daily reward popup, each
			// with its own parsed type.
			case LobbyProtocolType.Response_Attendance_GetList: PageManager.Instance.OpenPageParam("Popup_DailyReward", JsonConvert.DeserializeObject<Response_Attendance_GetList>(_json)); break;
			case LobbyProtocolType.Notice_CheckAttendance: PageManager.Instance.OpenPageParam("Popup_DailyReward", JsonConvert.DeserializeObject<Notice_CheckAttendance>(_json)); break;
			case LobbyProtocolType.Notice_LastLeagueSeasonInfo: PageManager.Instance.OpenPageParam("Popup_LeagueEnd", JsonConvert.DeserializeObject<Notice_LastLeagueSeasonInfo>(_json)); break;
			case LobbyProtocolType.Notice_Adventure_FoundAndFirstDone: LobbyManager.Instance.Notice_Adventure_FoundAndFirstDone(JsonConvert.DeserializeObject<Notice_Adventure_FoundAndFirstDone>(_json)); break;
			case LobbyProtocolType.Response_ViewAd_Take: Handle_Response_ViewAd_Take(ref _json); break;
			// A match notice hands the room data to the game socket manager and moves this manager
			// to the open state, leaving the lobby state.
			case LobbyProtocolType.Notice_GameMatch: Handle_Notice_GameMatch(_json); break;
			case LobbyProtocolType.Response_Adventure_GetList: Handle_Response_Adventure_GetList(ref _json); break;
			case LobbyProtocolType.Response_Adventure_TakeReward: Handle_Response_Adventure_TakeReward(ref _json); break;
			case LobbyProtocolType.Response_RoadMap_List: SendPage("Popup_Battleboard_Loadmap", "Handle_Response_RoadMap_List", JsonConvert.DeserializeObject<Response_RoadMap_List>(_json)); break;
			case LobbyProtocolType.Response_RoadMap_TakeReward: Handle_Response_RoadMap_TakeReward(ref _json); break;
			case LobbyProtocolType.Response_Card_Upgrade: Handle_Response_Card_Upgrade(ref _json); break;
			case LobbyProtocolType.Response_Deck_Save: Handle_Response_Deck_Save(ref _json); break;
			case LobbyProtocolType.Response_Shop_CheckDate: Handle_Response_Shop_CheckDate(ref _json); break;
			case LobbyProtocolType.Response_Shop_DailyCard_Buy: Handle_Response_Shop_DailyCard_Buy(ref _json); break;
			case LobbyProtocolType.Response_Shop_Dice_Buy: Handle_Response_Shop_Dice_Buy(ref _json); break;
			case LobbyProtocolType.Response_Dice_Reroll: Handle_Response_Dice_Reroll(ref _json); break;
			case LobbyProtocolType.Response_BonusChests_OpenFree: Handle_Response_BonusChests_OpenFree(ref _json); break;
			case LobbyProtocolType.Response_BonusChests_OpenByGem: Handle_Response_BonusChests_OpenByGem(ref _json); break;
			case LobbyProtocolType.Response_BonusChests_OpenGamePoint: Handle_Response_BonusChests_OpenGamePoint(ref _json); break;
			case LobbyProtocolType.Response_LeaderBoards_TopList: Handle_Response_LeaderBoards_TopList(ref _json); break;
			case LobbyProtocolType.Response_MailBox_List: SendPage("Popup_Mailbox", "GetMailBoxList", JsonConvert.DeserializeObject<Response_MailBox_List>(_json)); break;
			case LobbyProtocolType.Response_MailBox_TakeItems: Handle_Response_MailBox_TakeItems(ref _json); break;
			// Gold-to-gem conversion only needs its changed assets merged; UpdateAssets also
			// refreshes the item display.
			case LobbyProtocolType.Response_ConvertGoldIntoGem: UpdateAssets(JsonConvert.DeserializeObject<Response_ConvertGoldIntoGem>(_json).updateinfo); break;
			case LobbyProtocolType.Response_LeaderBoards_GetPlayerRankGameProfile: Handle_Response_LeaderBoards_GetPlayerRankGameProfile(ref _json); break;
			case LobbyProtocolType.Response_Nickname_Change: Handle_Response_Nickname_Change(ref _json); break;
			// The purchase sequence from the server goes to the callback saved by
			// Request_Purchase_Prepare. The caller then uses it for Request_Purchase_Success or
			// Request_Purchase_Cancel.
			case LobbyProtocolType.Response_Purchase_Prepare: dele_prepare(JsonConvert.DeserializeObject<Response_Purchase_Prepare>(_json).sequence); break;
			case LobbyProtocolType.Response_Purchase_Success: Handle_Response_Purchase_Success(ref _json); break;
			case LobbyProtocolType.Response_Shop_CommonPackage_Buy: Handle_Response_Shop_CommonPackage_Buy(ref _json); break;
			case LobbyProtocolType.Response_Shop_CommonProduct_Buy: Handle_Response_Shop_CommonProduct_Buy(ref _json); break;
			case LobbyProtocolType.Response_Shop_TreasureBox_Buy: Handle_Response_Shop_TreasureBox_Buy(ref _json); break;
			// 결과로 할 일이 없는 응답
			case LobbyProtocolType.Response_ActivatedLobby:
			case LobbyProtocolType.Response_GameMatch_Find:
			case LobbyProtocolType.Response_GameMatch_CancelFind:
			case LobbyProtocolType.Response_Purchase_Cancel:
			case LobbyProtocolType.Response_KeepAlive:
				break;
			// An unknown type is only logged; no state or page changes.
			default:
				Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.error);
				break;
		}
	}

	private void Send(LobbyProtocolType _type, object _send)
	{
		WebSocketManager.instance.SendBinData(_type, _send);
	}

	/// <summary>
	/// DontRequireReceiver means a page without the named method ignores the message instead of
	/// raising an error.
	/// </summary>
	private void SendPage(string _page, string _message, object _res)
	{
		PageManager.Instance.GetPageGameObject(_page).SendMessage(_message, _res, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only the iPhone player reports the iOS market; every other platform, the editor included,
	/// reports Google Play.
	/// </summary>
	private int GetMarket()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer ? (int)MarketType.IOS : (int)MarketType.GooglePlay;
	}

	#region 자산 갱신
	// 보상으로 바뀐 자산(재화, 티켓, 카드, 주사위, 상자)을 MyUserData 에 반영한다. null 인 항목은 그대로 둔다.
	private void UpdateAssets(AssetsUpdatePackByRewarding _info)
	{
		if (_info == null)
			return;

		// The local alias points at the same srvData object, so writes through it update
		// MyUserData directly.
		Response_CheckIn data = MyUserData.instance.srvData;

		if (_info.BCC != null)
			data.BCC = _info.BCC;

		SetFinance(_info.fcPack);

		if (_info.tcList != null)
		{
			// Tickets are replaced by code. For example, [A:3, B:1] updated with [A:5] becomes
			// [B:1, A:5]: A is removed and appended at the end.
			foreach (TicketAssets tc in _info.tcList)
			{
				data.tcList.RemoveAll(p => p.code == tc.code);
				data.tcList.Add(tc);
			}
		}

		// Synch returns an empty list for a null incoming list, so a missing card kind gives no
		// GUI updates. Otherwise each incoming card is merged by SID, then redrawn.
		foreach (CaptainCardItem card in Synch(data.captainCardList, _info.captainCardList))
			LobbyGUIManager.Instance.UpdateCard(card);
		foreach (ShipCardItem card in Synch(data.shipCardList, _info.shipCardList))
			LobbyGUIManager.Instance.UpdateCard(card);
		foreach (CrewCardItem card in Synch(data.crewCardList, _info.crewCardList))
			LobbyGUIManager.Instance.UpdateCard(card);
		foreach (DiceItem card in Synch(data.diceList, _info.diceList))
			LobbyGUIManager.Instance.UpdateCard(card);

		LobbyGUIManager.Instance.UpdateItem();
	}

	/// <summary>
	/// Each wallet is replaced as a whole object, and only when the incoming one is non-null, so a
	/// pack carrying only GEM leaves GOLD untouched.
	/// </summary>
	private void SetFinance(FinanceAssetWallets _fcPack)
	{
		if (_fcPack == null)
			return;

		if (_fcPack.GOLD != null)
			MyUserData.instance.srvData.fcPack.GOLD = _fcPack.GOLD;

		if (_fcPack.GEM != null)
			MyUserData.instance.srvData.fcPack.GEM = _fcPack.GEM;
	}

	/// <summary>
	/// Replaces the entry with the same SID, or appends it when none matches. The incoming card is
	/// returned so callers can pass it straight to the GUI.
	/// </summary>
	private T Synch<T>(List<T> _list, T _card) where T : CardItem
	{
		int index = _list.FindIndex(p => p.SID == _card.SID);
		if (index < 0)
			_list.Add(_card);
		else
			_list[index] = _card;

		return _card;
	}

	/// <summary>
	/// Merges each incoming card in order and returns the incoming list; a null list yields a fresh
	/// empty list.
	/// </summary>
	private List<T> Synch<T>(List<T> _list, List<T> _cards) where T : CardItem
	{
		if (_cards == null)
			return new List<T>();

		foreach (T card in _cards)
			Synch(_list, card);

		return _cards;
	}
	#endregion

	#region RefreshLobby
	public void Request_RefreshLobby()
	{
		Request_RefreshLobby _send = new Request_RefreshLobby();
		_send.lang = MyUserData.instance.language.ToString();
		Send(LobbyProtocolType.Request_RefreshLobby, _send);
	}

	private void Handle_Response_RefreshLobby(ref string _json)
	{
		// Unlike UpdateAssets, this refresh replaces the whole ticket list; BCC and the wallets
		// still change only when the reply carries them.
		Response_RefreshLobby _res = JsonConvert.DeserializeObject<Response_RefreshLobby>(_json);
		Response_CheckIn data = MyUserData.instance.srvData;

		data.srvTime = _res.srvTime;
		SetFinance(_res.fcPack);
		data.tcList = _res.tcList;
		if (_res.BCC != null)
			data.BCC = _res.BCC;
		data.Mail_NewCount = _res.Mail_NewCount;
		data.bLimitGold = _res.bLimitGold;
		data.roadmap_list = _res.roadmap_list;
		data.banner = _res.banner;

		if (!string.IsNullOrEmpty(_res.noti_msg))
			GameManager.instance.AddNotice(_res.noti_msg);

		LobbyGUIManager.Instance.UpdateItem();
		LobbyGUIManager.Instance.SetFree_Box();
		LobbyGUIManager.Instance.UpdateMail_Dot();
		LobbyGUIManager.Instance.SetMiniBanner();
	}
	#endregion

	#region Shop
	public void Request_Shop_Enter()
	{
		Request_Shop_Enter _send = new Request_Shop_Enter();
		_send.mkt = GetMarket();
		Send(LobbyProtocolType.Request_Shop_Enter, _send);
	}

	private void Handle_Response_Shop_Enter(ref string _json)
	{
		MyUserData.instance.srvShop = JsonConvert.DeserializeObject<Response_Shop_Enter>(_json);
		// The shop entry date is stored as month*100+day from the last known server time, so 7
		// March gives 307.
		MyUserData.instance.EnterShopDate = MyUserData.instance.srvData.srvTime.Month * 100 + MyUserData.instance.srvData.srvTime.Day;

		LobbyGUIManager.Instance.UpdateShop_Dot();
		LobbyGUIManager.Instance.EnterShopMakeList();
	}

	// 판매 기간이 유효할 때만 호출자의 다음 단계(_dele)를 부른다.
	public void Request_Shop_CheckDate(ShopCorner _corner, long _sicode, DeleGenericNoParam _dele)
	{
		dele_checkdate = _dele;

		Request_Shop_CheckDate _send = new Request_Shop_CheckDate();
		_send.corner = _corner;
		_send.SICODE = _sicode;
		Send(LobbyProtocolType.Request_Shop_CheckDate, _send);
	}

	private void Handle_Response_Shop_CheckDate(ref string _json)
	{
		Response_Shop_CheckDate _res = JsonConvert.DeserializeObject<Response_Shop_CheckDate>(_json);

		// The package list is refreshed whether or not the item is still on sale, but only when
		// the shop has been loaded.
		if (MyUserData.instance.srvShop != null && _res.thePackageList != null)
			MyUserData.instance.srvShop.thePackageList = _res.thePackageList;

		// On success the caller's next step runs. Otherwise a Shop_TimeOver error is built locally
		// and shown through the manager's shared error popup, and the callback is skipped.
		if (_res.isValid)
		{
			dele_checkdate();
		}
		else
		{
			CommonErrorResponse error = new CommonErrorResponse();
			error.rt = (int)ErrorCode.Shop_TimeOver;
			WebSocketManager.instance.Recv_Error(error);
		}
	}

	public void Request_Shop_DailyCard_Buy(int _buycnt, long _sicode, int _orderid)
	{
		Request_Shop_DailyCard_Buy _send = new Request_Shop_DailyCard_Buy();
		_send.corner = ShopCorner.DailyCard;
		_send.SICODE = _sicode;
		_send.orderid = _orderid;
		_send.buycnt = _buycnt;
		Send(LobbyProtocolType.Request_Shop_DailyCard_Buy, _send);
	}

	private void Handle_Response_Shop_DailyCard_Buy(ref string _json)
	{
		Response_Shop_DailyCard_Buy _res = JsonConvert.DeserializeObject<Response_Shop_DailyCard_Buy>(_json);

		// The daily card corner is only stored when the shop data exists; the assets are merged
		// either way.
		if (MyUserData.instance.srvShop != null)
			MyUserData.instance.srvShop.theDailyCardCorner = _res.theDailyCardCorner;
		UpdateAssets(_res.updateinfo);

		LobbyGUIManager.Instance.RefreshShopDailyCard();
		SendPage("Popup_Character_Detail", "Handle_Response_Shop_DailyCard_Buy", _res);
	}

	public void Request_Shop_Dice_Buy(long _sicode)
	{
		Request_Shop_Dice_Buy _send = new Request_Shop_Dice_Buy();
		_send.corner = ShopCorner.Dice;
		_send.SICODE = _sicode;
		Send(LobbyProtocolType.Request_Shop_Dice_Buy, _send);
	}

	private void Handle_Response_Shop_Dice_Buy(ref string _json)
	{
		Response_Shop_Dice_Buy _res = JsonConvert.DeserializeObject<Response_Shop_Dice_Buy>(_json);
		UpdateAssets(_res.updateinfo);

		LobbyGUIManager.Instance.RefreshShopDiceCard();
		SendPage("Popup_Character_Detail", "Handle_Response_Shop_Dice_Buy", _res);
	}

	public void Request_Shop_CommonPackage_Buy(ShopCorner _corner, long _sicode)
	{
		Request_Shop_CommonPackage_Buy _send = new Request_Shop_CommonPackage_Buy();
		_send.corner = _corner;
		_send.SICODE = _sicode;
		Send(LobbyProtocolType.Request_Shop_CommonPackage_Buy, _send);
	}

	private void Handle_Response_Shop_CommonPackage_Buy(ref string _json)
	{
		Response_Shop_CommonPackage_Buy _res = JsonConvert.DeserializeObject<Response_Shop_CommonPackage_Buy>(_json);

		SetFinance(_res.fcPack);
		if (MyUserData.instance.srvShop != null)
			MyUserData.instance.srvShop.thePackageList = _res.thePackageList;

		LobbyGUIManager.Instance.SetGold();
		LobbyGUIManager.Instance.SetGem();
		LobbyGUIManager.Instance.RefreshShopPackage();
		OnPackageBought(_res.newmailcnt, _res.banneroff);
		PageManager.Instance.OpenPageParam("Popup_Common0", _res);
	}

	// 산 물품은 우편함으로 가고, 배너 상품이면 배너를 내린다.
	private void OnPackageBought(int _newmailcnt, bool _banneroff)
	{
		if (_newmailcnt > 0)
			LobbyGUIManager.Instance.ShowMail_Dot();

		if (_banneroff)
		{
			MyUserData.instance.srvData.banner = null;
			LobbyGUIManager.Instance.SetMiniBanner();
		}
	}

	// _gold: 골드 상품이면 true, 젬 상품이면 false
	public void Request_Shop_CommonProduct_Buy(long _sicode, bool _gold)
	{
		Request_Shop_CommonProduct_Buy _send = new Request_Shop_CommonProduct_Buy();
		_send.corner = _gold ? ShopCorner.Gold : ShopCorner.Gem;
		_send.SICODE = _sicode;
		Send(LobbyProtocolType.Request_Shop_CommonProduct_Buy, _send);
	}

	private void Handle_Response_Shop_CommonProduct_Buy(ref string _json)
	{
		Response_Shop_CommonProduct_Buy _res = JsonConvert.DeserializeObject<Response_Shop_CommonProduct_Buy>(_json);

		// The balances are read before the merge, so the difference after UpdateAssets is the
		// amount gained. For example, 1000 gold before and 1500 after gives GetGold(500).
		long gold = MyUserData.instance.srvData.fcPack.GOLD.Currency;
		long gem = MyUserData.instance.srvData.fcPack.GEM.Currency;
		UpdateAssets(_res.updateinfo);

		if (_res.corner == ShopCorner.Gold)
		{
			LobbyGUIManager.Instance.GetGoldPlay_Shop(_res.SICODE);
			// The gold difference is cast to int before it is passed; the gem difference is passed
			// as a long.
			LobbyGUIManager.Instance.GetGold((int)(MyUserData.instance.srvData.fcPack.GOLD.Currency - gold));
		}
		else
		{
			LobbyGUIManager.Instance.GetGemPlay_Shop(_res.SICODE);
			LobbyGUIManager.Instance.GetGem(MyUserData.instance.srvData.fcPack.GEM.Currency - gem);
		}
	}

	public void Request_Shop_TreasureBox_Buy(long _sicode)
	{
		Request_Shop_TreasureBox_Buy _send = new Request_Shop_TreasureBox_Buy();
		_send.corner = ShopCorner.TreasureBox;
		_send.SICODE = _sicode;
		Send(LobbyProtocolType.Request_Shop_TreasureBox_Buy, _send);
	}

	private void Handle_Response_Shop_TreasureBox_Buy(ref string _json)
	{
		Response_Shop_TreasureBox_Buy _res = JsonConvert.DeserializeObject<Response_Shop_TreasureBox_Buy>(_json);
		UpdateAssets(_res.updateinfo);

		SendPage("Popup_Gacha_Open", "Handle_Response_Shop_TreasureBox_Buy", _res);
	}
	#endregion

	#region Purchase (인앱 결제)
	// price 는 보내는 항목이 없다.
	public void Request_Purchase_Prepare(ShopCorner _corner, long _sicode, int _price, int _pktype, DeleGenericOneParam<long> _dele)
	{
		// The callback is stored before sending, so it is already in place when the reply reaches
		// BinaryReceived.
		dele_prepare = _dele;

		Request_Purchase_Prepare _send = new Request_Purchase_Prepare();
		_send.mkt = GetMarket();
		_send.corner = (int)_corner;
		_send.SICODE = _sicode;
		_send.pktype = _pktype;
		Send(LobbyProtocolType.Request_Purchase_Prepare, _send);
	}

	/// <summary>
	/// This completes a purchase opened by Request_Purchase_Prepare: _sequence is the value its
	/// callback received, and the receipt and signature are sent as given.
	/// </summary>
	public void Request_Purchase_Success(string _receipt, long _sequence, string _signature)
	{
		Request_Purchase_Success _send = new Request_Purchase_Success();
		_send.sequence = _sequence;
		_send.ReceiptData = _receipt;
		_send.SignatureData = _signature;
		Send(LobbyProtocolType.Request_Purchase_Success, _send);
	}

	private void Handle_Response_Purchase_Success(ref string _json)
	{
		Response_Purchase_Success _res = JsonConvert.DeserializeObject<Response_Purchase_Success>(_json);

		UpdateAssets(_res.updateinfo);
		// Packages are refreshed only when the shop is loaded and the reply carries a list.
		if (MyUserData.instance.srvShop != null && _res.thePackageList != null)
			MyUserData.instance.srvShop.thePackageList = _res.thePackageList;

		LobbyGUIManager.Instance.RefreshShopPackage();
		OnPackageBought(_res.newmailcnt, _res.banneroff);

		if (_res.corner == ShopCorner.Gem)
			LobbyGUIManager.Instance.GetGemPlay_Shop(_res.SICODE);

		// The common popup opens only when the purchase delivered mail; otherwise only the shop,
		// mail dot and banner are refreshed.
		if (_res.newmailcnt > 0)
			PageManager.Instance.OpenPageParam("Popup_Common0", _res);
	}

	public void Request_Purchase_Cancel(long _sequence)
	{
		Request_Purchase_Cancel _send = new Request_Purchase_Cancel();
		_send.sequence = _sequence;
		Send(LobbyProtocolType.Request_Purchase_Cancel, _send);
	}
	#endregion

	#region 로비 입장, 튜토리얼, 출석, 광고
	public void Request_ActivatedLobby()
	{
		Send(LobbyProtocolType.Request_ActivatedLobby, new Request_ActivatedLobby());
	}

	public void Request_Complete_LB_Tutorial(int _step)
	{
		Request_Complete_LB_Tutorial _send = new Request_Complete_LB_Tutorial();
		_send.tuto_step = _step;
		Send(LobbyProtocolType.Request_Complete_LB_Tutorial, _send);
	}

	// 보상 상자가 있으면 상자 여는 팝업을 그 상자의 애니메이션으로 열어 보상을 넘긴다.
	private void Handle_Response_Complete_LB_Tutorial(ref string _json)
	{
		Response_Complete_LB_Tutorial _res = JsonConvert.DeserializeObject<Response_Complete_LB_Tutorial>(_json);

		MyUserData.instance.srvData.tuto_list = _res.tuto_list;
		UpdateAssets(_res.assetsUpdates);

		// The reply's box id is looked up in the config box table. With no matching box, the
		// reward is still merged but no popup opens.
		TCBoxPrimeInfo box = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _res.tcbox_id);
		if (box != null)
		{
			// The popup is opened first with the box's opening animation so it exists when the
			// reply is sent to it.
			PageManager.Instance.OpenPage("Popup_Gacha_Open", box.box_open);
			SendPage("Popup_Gacha_Open", "Handle_Response_Complete_LB_Tutorial", _res);
		}
	}

	public void Request_Attendance_GetList()
	{
		Send(LobbyProtocolType.Request_Attendance_GetList, new Request_Attendance_GetList());
	}

	public void Request_ViewAd_Take(ViewAdType _type)
	{
		Request_ViewAd_Take _send = new Request_ViewAd_Take();
		_send.view_type = _type;
		Send(LobbyProtocolType.Request_ViewAd_Take, _send);
	}

	// 무료 젬 광고는 그 버튼의 타이머를, 상자 광고는 보상 팝업을 갱신한다.
	private void Handle_Response_ViewAd_Take(ref string _json)
	{
		Response_ViewAd_Take _res = JsonConvert.DeserializeObject<Response_ViewAd_Take>(_json);

		MyUserData.instance.srvData.viewad_list = _res.viewad_list;
		UpdateAssets(_res.assetsUpdates);

		// Only a non-free-gem ad reaches the ad refresh, the free-box refresh for the free chest,
		// and the gacha popup.
		if (_res.view_type == ViewAdType.FreeGem)
		{
			LobbyGUIManager.Instance.Handle_Response_ViewAd_Take(_res.view_type);
		}
		else
		{
			LobbyGUIManager.Instance.Update_AD();
			if (_res.view_type == ViewAdType.OpenChestFree)
				LobbyGUIManager.Instance.SetFree_Box();
			// The gacha popup opens only when the reply lists at least one received item.
			if (_res.assetsUpdates.rcvinfos.Count > 0)
				PageManager.Instance.OpenPageParam("Popup_Gacha", _res);
		}
	}
	#endregion

	#region GameMatch
	public void AskFindGame()
	{
		// The lobby search always asks for Dual mode.
		Request_GameMatch_Find(GameMode.Dual);
	}

	public void Request_GameMatch_CancelFind()
	{
		Send(LobbyProtocolType.Request_GameMatch_CancelFind, new Request_GameMatch_CancelFind());
	}
	#endregion

	#region Adventure
	public void Request_Adventure_GetList()
	{
		Send(LobbyProtocolType.Request_Adventure_GetList, new Request_Adventure_GetList());
	}

	private void Handle_Response_Adventure_GetList(ref string _json)
	{
		// The list is cached in MyUserData and the page is told to read it; the message carries no
		// payload.
		MyUserData.instance.srvAdventure = JsonConvert.DeserializeObject<Response_Adventure_GetList>(_json);

		PageManager.Instance.GetPageGameObject("Popup_Adventure").SendMessage("GetAdventureList", SendMessageOptions.DontRequireReceiver);
	}

	public void Request_Adventure_TakeReward(AdventureCategory _category, int _qidx, long _ridx)
	{
		Request_Adventure_TakeReward _send = new Request_Adventure_TakeReward();
		_send.category = _category;
		_send.qidx = _qidx;
		_send.ridx = _ridx;
		Send(LobbyProtocolType.Request_Adventure_TakeReward, _send);
	}

	private void Handle_Response_Adventure_TakeReward(ref string _json)
	{
		Response_Adventure_TakeReward _res = JsonConvert.DeserializeObject<Response_Adventure_TakeReward>(_json);
		UpdateAssets(_res.updateinfo);

		SendPage("Popup_Adventure", "Handle_Response_Adventure_TakeReward", _res);
	}
	#endregion

	#region RoadMap
	public void Request_RoadMap_List()
	{
		Send(LobbyProtocolType.Request_RoadMap_List, new Request_RoadMap_List());
	}

	public void Request_RoadMap_TakeReward(int _bbid, int _roadmapidx)
	{
		Request_RoadMap_TakeReward _send = new Request_RoadMap_TakeReward();
		_send.bbid = _bbid;
		_send.roadmapidx = _roadmapidx;
		Send(LobbyProtocolType.Request_RoadMap_TakeReward, _send);
	}

	private void Handle_Response_RoadMap_TakeReward(ref string _json)
	{
		Response_RoadMap_TakeReward _res = JsonConvert.DeserializeObject<Response_RoadMap_TakeReward>(_json);

		UpdateAssets(_res.updateinfo);
		// The claimed index is added to srvData's roadmap list, and also to the cached roadmap
		// when that has been loaded; neither list checks for duplicates.
		if (MyUserData.instance.srvRoadmap != null)
			MyUserData.instance.srvRoadmap.Add(_res.roadmapidx);
		MyUserData.instance.srvData.roadmap_list.Add(_res.roadmapidx);

		SendPage("Popup_Battleboard_Loadmap", "Handle_Response_RoadMap_TakeReward", _res);
	}
	#endregion

	#region Card, Dice
	public void Request_Card_Upgrade(RewardType _ctype, long _sid)
	{
		Request_Card_Upgrade _send = new Request_Card_Upgrade();
		_send.ctype = _ctype;
		_send.card_sid = _sid;
		Send(LobbyProtocolType.Request_Card_Upgrade, _send);
	}

	private void Handle_Response_Card_Upgrade(ref string _json)
	{
		Response_Card_Upgrade _res = JsonConvert.DeserializeObject<Response_Card_Upgrade>(_json);
		Response_CheckIn data = MyUserData.instance.srvData;

		if (_res.synch_captainCard != null)
			LobbyGUIManager.Instance.UpdateCard(Synch(data.captainCardList, _res.synch_captainCard));
		if (_res.synch_shipCard != null)
			LobbyGUIManager.Instance.UpdateCard(Synch(data.shipCardList, _res.synch_shipCard));
		if (_res.synch_crewCard != null)
			LobbyGUIManager.Instance.UpdateCard(Synch(data.crewCardList, _res.synch_crewCard));

		SendPage("Popup_Character_Detail", "Handle_Response_Card_Upgrade", _res);
	}

	private void Handle_Response_Deck_Save(ref string _json)
	{
		Response_Deck_Save _res = JsonConvert.DeserializeObject<Response_Deck_Save>(_json);
		// The deck number and slot idx are 1-based. Deck 2 slot 3 writes deckList[1] at slot index
		// 2.
		DeckData deck = MyUserData.instance.srvData.deckList[_res.deck_idx - 1].deckdata;

		switch (_res.deckCategory)
		{
			case RewardType.Reward_ITM_CaptainCard: deck.captainSlots[_res.cardSlot.idx - 1] = _res.cardSlot; break;
			case RewardType.Reward_ITM_ShipCard: deck.shipSlots[_res.cardSlot.idx - 1] = _res.cardSlot; break;
			case RewardType.Reward_ITM_CrewCard: deck.crewSlots[_res.cardSlot.idx - 1] = _res.cardSlot; break;
			// Any category other than the three card kinds is treated as a dice slot and uses
			// diceSlot.
			default: deck.mdiceSlots[_res.diceSlot.idx - 1] = _res.diceSlot; break;
		}

		LobbyGUIManager.Instance.RefreshDeck();
		if (_res.deckCategory == RewardType.Reward_ITM_CaptainCard)
			LobbyGUIManager.Instance.UpdateCaptainLobby();
	}

	public void Request_Dice_Reroll(long _sid)
	{
		Request_Dice_Reroll _send = new Request_Dice_Reroll();
		_send.dice_sid = _sid;
		Send(LobbyProtocolType.Request_Dice_Reroll, _send);
	}

	// 새 옵션을 그 주사위(opts.mdiceidx)에 넣는다.
	private void Handle_Response_Dice_Reroll(ref string _json)
	{
		Response_Dice_Reroll _res = JsonConvert.DeserializeObject<Response_Dice_Reroll>(_json);
		UpdateAssets(_res.updateinfo);

		// The dice is matched by its ID against opts.mdiceidx, not by SID as the card merge does.
		MyUserData.instance.srvData.diceList.Find(p => p.ID == _res.opts.mdiceidx).opts = _res.opts;
		SendPage("Popup_Character_Detail", "Handle_Response_Dice_Reroll", _res);
	}
	#endregion

	#region BonusChests
	public void Request_BonusChests_OpenFree(int _chidx)
	{
		Request_BonusChests_OpenFree _send = new Request_BonusChests_OpenFree();
		_send.chidx = _chidx;
		Send(LobbyProtocolType.Request_BonusChests_OpenFree, _send);
	}

	private void Handle_Response_BonusChests_OpenFree(ref string _json)
	{
		Response_BonusChests_OpenFree _res = JsonConvert.DeserializeObject<Response_BonusChests_OpenFree>(_json);
		UpdateAssets(_res.assetsUpdates);

		LobbyGUIManager.Instance.SetFree_Box();
		SendPage("Popup_Gacha_Open", "Handle_Response_BonusChests_OpenFree", _res);
	}

	public void Request_BonusChests_OpenByGem(int _chidx)
	{
		Request_BonusChests_OpenByGem _send = new Request_BonusChests_OpenByGem();
		_send.chidx = _chidx;
		Send(LobbyProtocolType.Request_BonusChests_OpenByGem, _send);
	}

	private void Handle_Response_BonusChests_OpenByGem(ref string _json)
	{
		Response_BonusChests_OpenByGem _res = JsonConvert.DeserializeObject<Response_BonusChests_OpenByGem>(_json);
		UpdateAssets(_res.assetsUpdates);

		SendPage("Popup_Gacha_Open", "Handle_Response_BonusChests_OpenByGem", _res);
	}

	public void Request_BonusChests_OpenGamePoint(int _chidx)
	{
		Request_BonusChests_OpenGamePoint _send = new Request_BonusChests_OpenGamePoint();
		_send.chidx = _chidx;
		Send(LobbyProtocolType.Request_BonusChests_OpenGamePoint, _send);
	}

	private void Handle_Response_BonusChests_OpenGamePoint(ref string _json)
	{
		Response_BonusChests_OpenGamePoint _res = JsonConvert.DeserializeObject<Response_BonusChests_OpenGamePoint>(_json);
		UpdateAssets(_res.assetsUpdates);

		SendPage("Popup_Gacha_Open", "Handle_Response_BonusChests_OpenGamePoint", _res);
	}
	#endregion

	#region LeaderBoards, Profile
	public void Request_LeaderBoards_TopList(LeaderBoardTabType _tab)
	{
		Request_LeaderBoards_TopList _send = new Request_LeaderBoards_TopList();
		_send.tab = _tab;
		Send(LobbyProtocolType.Request_LeaderBoards_TopList, _send);
	}

	private void Handle_Response_LeaderBoards_TopList(ref string _json)
	{
		Response_LeaderBoards_TopList _res = JsonConvert.DeserializeObject<Response_LeaderBoards_TopList>(_json);

		// Each tab has its own cache. A tab outside these five is not stored, but the page is
		// still told about it below.
		switch (_res.tab)
		{
			case LeaderBoardTabType.BTPT: MyUserData.instance.srvLeaderBoard_Bounty = _res; break;
			case LeaderBoardTabType.League: MyUserData.instance.srvLeaderBoard_League = _res; break;
			case LeaderBoardTabType.KOWins: MyUserData.instance.srvLeaderBoard_KOWins = _res; break;
			case LeaderBoardTabType.StraightWins: MyUserData.instance.srvLeaderBoard_StraightWins = _res; break;
			case LeaderBoardTabType.BossKill: MyUserData.instance.srvLeaderBoard_BossKill = _res; break;
		}

		// Only the tab goes to the page, which reads the matching cache from MyUserData.
		SendPage("Popup_Leaderboard", "GetLeaderboardList", _res.tab);
	}

	public void Request_LeaderBoards_GetPlayerRankGameProfile(long _uid)
	{
		Request_LeaderBoards_GetPlayerRankGameProfile _send = new Request_LeaderBoards_GetPlayerRankGameProfile();
		_send.destuid = _uid;
		Send(LobbyProtocolType.Request_LeaderBoards_GetPlayerRankGameProfile, _send);
	}

	private void Handle_Response_LeaderBoards_GetPlayerRankGameProfile(ref string _json)
	{
		Response_LeaderBoards_GetPlayerRankGameProfile _res = JsonConvert.DeserializeObject<Response_LeaderBoards_GetPlayerRankGameProfile>(_json);

		// The indexer adds the profile or overwrites an earlier one for the same uid.
		MyUserData.instance.srvDicProfile[_res.destuid] = _res;
		SendPage("Popup_Profile", "GetProfile", _res);
	}

	public void Request_Nickname_Change(string _nick)
	{
		change_nick = _nick;

		Request_Nickname_Change _send = new Request_Nickname_Change();
		_send.nick = _nick;
		Send(LobbyProtocolType.Request_Nickname_Change, _send);
	}

	private void Handle_Response_Nickname_Change(ref string _json)
	{
		Response_Nickname_Change _res = JsonConvert.DeserializeObject<Response_Nickname_Change>(_json);

		// The new nickname comes from the field saved at request time, and each successful change
		// takes one from the local change count.
		MyUserData.instance.srvData.accPrimeIf.nick = change_nick;
		MyUserData.instance.srvData.accPrimeIf.nick_chg -= 1;

		LobbyGUIManager.Instance.SetNickName();
		SendPage("Popup_Profile", "Response_Nickname_Change", _res);
	}
	#endregion

	#region MailBox, 골드 전환
	public void Request_MailBox_List()
	{
		Send(LobbyProtocolType.Request_MailBox_List, new Request_MailBox_List());
	}

	public void Request_MailBox_TakeItems(List<MailID> _takeids)
	{
		Request_MailBox_TakeItems _send = new Request_MailBox_TakeItems();
		_send.takeids = _takeids;
		Send(LobbyProtocolType.Request_MailBox_TakeItems, _send);
	}

	private void Handle_Response_MailBox_TakeItems(ref string _json)
	{
		Response_MailBox_TakeItems _res = JsonConvert.DeserializeObject<Response_MailBox_TakeItems>(_json);
		UpdateAssets(_res.assetsUpdates);

		// Mail rewards are shown by the gacha page through SetPageData, after the assets have been
		// merged.
		SendPage("Popup_Gacha", "SetPageData", _res);
	}

	/// <summary>
	/// The reply to this request is handled in BinaryReceived, which only merges the changed
	/// assets.
	/// </summary>
	public void Request_ConvertGoldIntoGem(int _needGold)
	{
		Request_ConvertGoldIntoGem _send = new Request_ConvertGoldIntoGem();
		_send.needGold = _needGold;
		Send(LobbyProtocolType.Request_ConvertGoldIntoGem, _send);
	}
	#endregion
}

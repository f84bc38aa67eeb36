/*
 * Shows one box in two modes, chosen by which SetPageData overload runs: a shop box with a buy
 * button, or a medal chest with progress and an open button. Open clears the delegate, so
 * SetPageDele must arrive after Open for buy and close to report back.
 */
using UnityEngine;
using DLL_Common.Enums;
using DLL_DataTables.Rewards;
using DLL_DataTables.Shops;

// 상자 팝업. 상점 상자: 이름, 가격, 구매(1)/닫기(0)를 델리게이트로 알린다.
// 메달 상자(아직 덜 찬): 이름, 진행도(cnt/needpoint), 젬으로 바로 열기.
public class PageController_Lobby_Popup_Box : PageController
{
	UILabel lbName;
	UILabel lbNum;
	GameObject goBuy;
	GameObject goOpen;
	DeleGenericOneParam<int> dele;
	GamePointBonusChestType gp_type;

	protected override void Awake()
	{
		base.Awake();

		lbName = Util.FindChildRecursive(gameObject, "Label_Name").GetComponent<UILabel>();
		lbNum = Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>();
		goBuy = Util.FindChildRecursive(gameObject, "Button_Buy");
		goOpen = Util.FindChildRecursive(gameObject, "Button_Open");
		goBuy.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickBuy"));
		goOpen.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickOpen"));
		Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickClose"));
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		// 메달 상자는 델리게이트 없이 열린다.
		dele = null;
	}

	void SetPageDele(DeleGenericOneParam<int> _dele)
	{
		dele = _dele;
	}

	void SetPageData(TreasureBoxDesc _chest)
	{
		lbName.text = Util.GetCaption(ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _chest.tcbox_idx).name);
		lbNum.text = _chest.price_a.ToString("N0");
		goBuy.SetActive(true);
		goOpen.SetActive(false);
	}

	void SetPageData(GamePointBonusChestType _type)
	{
		gp_type = _type;
		// Picks the player's chest node matching the type, then its reward row for the needed
		// point total.
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode node = MyUserData.instance.srvData.BCC.gpBC.list.Find(p => p.chidx == (int)_type);
		BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(node.chidx, node.bbid, node.tcbox_idx);

		lbName.text = Util.GetCaption(ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == node.tcbox_idx).name);
		// Progress reads as count over need, such as 3/10.
		lbNum.text = node.cnt.ToString() + "/" + rewardDesc.needpoint.ToString();
		goBuy.SetActive(false);
		goOpen.SetActive(true);
	}

	void OnClickBuy()
	{
		PageManager.Instance.ClosePage(gameObject.name);
		// Buy invokes the delegate unchecked, so a shop box requires SetPageDele before a click.
		dele(1);
	}

	// 덜 찬 상자는 Popup_Gacha_Open 이 젬으로 연다(Request_BonusChests_OpenByGem).
	void OnClickOpen()
	{
		PageManager.Instance.ClosePage(gameObject.name);
		// The chest type goes to the gacha page, and the lobby's Complete_RewardChest receives its
		// result.
		PageManager.Instance.OpenPageParamDele<GamePointBonusChestType, GamePointBonusChestType>("Popup_Gacha_Open", gp_type, LobbyGUIManager.Instance.Complete_RewardChest);
	}

	void OnClickClose()
	{
		PageManager.Instance.ClosePage(gameObject.name);
		// Closing reports 0 only when a delegate exists, so medal chests close silently.
		if (dele != null)
			dele(0);
	}
}

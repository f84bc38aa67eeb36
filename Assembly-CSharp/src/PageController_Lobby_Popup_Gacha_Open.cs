/*
 * Plays a chest-opening animation while a server request for the chest's contents is in flight,
 * then passes the server's reply to the "Popup_Gacha" page. The SetPageData overloads store the
 * animation name or start the animation and send the open request. Each Handle_Response method
 * stores its reply and sets completeResponse, and OnCompleteAnimPage sets completeAnim.
 * OpenGachaPage runs after each of these and closes the page only once both flags are set, in
 * whichever order they arrive. Close then opens the popup for each stored non-null reply and
 * clears them all.
 */
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables.DropContainers;
using DLL_DataTables.Rewards;
using UnityEngine;

public class PageController_Lobby_Popup_Gacha_Open : PageController
{
	protected override void Awake()
	{
		base.Awake();
		this.anim = base.gameObject.GetComponentInChildren<Animator>();
	}

	/// <summary>
	/// Both flags are reset so that a reopened page waits again for its own animation and reply,
	/// rather than closing at once on flags left from the last opening.
	/// </summary>
	protected override void Open(int _pageCount)
	{
		this.PageCount = _pageCount;
		this.completeAnim = false;
		this.completeResponse = false;
	}

	public override void Close()
	{
		base.Close();
		if (this.shop_res != null)
		{
			PageManager.Instance.OpenPageParam<Response_Shop_TreasureBox_Buy>("Popup_Gacha", this.shop_res, null);
		}
		if (this.gp_res != null)
		{
			PageManager.Instance.OpenPageParamDele<Response_BonusChests_OpenGamePoint, GamePointBonusChestType>("Popup_Gacha", this.gp_res, this.dele_gp_box);
		}
		if (this.gp_gem_res != null)
		{
			PageManager.Instance.OpenPageParamDele<Response_BonusChests_OpenByGem, GamePointBonusChestType>("Popup_Gacha", this.gp_gem_res, this.dele_gp_box);
		}
		if (this.free_res != null)
		{
			PageManager.Instance.OpenPageParamDele<Response_BonusChests_OpenFree, int>("Popup_Gacha", this.free_res, this.dele_free_box);
		}
		if (this.tuto_res != null)
		{
			PageManager.Instance.OpenPageParamDele<Response_Complete_LB_Tutorial>("Popup_Gacha", this.tuto_res, this.dele_tuto, null);
		}
		this.shop_res = null;
		this.gp_res = null;
		this.gp_gem_res = null;
		this.free_res = null;
		this.tuto_res = null;
	}

	/// <summary>
	/// The stored name is played later by the shop purchase and tutorial handlers. A null or empty
	/// value keeps the previous name.
	/// </summary>
	private void SetPageData(string _result)
	{
		if (string.IsNullOrEmpty(_result))
		{
			return;
		}
		this.anim_name_shop = _result;
	}

	private void SetPageData(FreeBonusChestType _result)
	{
		this.anim.Play("gachabox_open_00", 0, 0f);
		WebSocketStateLobby.Instance.Request_BonusChests_OpenFree((int)_result);
	}

	private void SetPageData(GamePointBonusChestType _type)
	{
		// Finds the user's chest whose chidx equals the enum value. Its chidx, bbid and tcbox_idx
		// then select the reward description.
		DLL_Common.UserAssets.GamePointBonusChests.ChestNode node = MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC.list.Find((DLL_Common.UserAssets.GamePointBonusChests.ChestNode p) => p.chidx == (int)_type);
		BonusChests_RewardDesc rewardDesc = ConfigData.theBonusChestsDataTable.getRewardDesc(node.chidx, node.bbid, node.tcbox_idx);
		this.anim.Play(this.GetAnimNameGPChest(rewardDesc.tcbox_id), 0, 0f);
		// If too few points have been gathered, a gem-paid open is requested. For example, cnt 40
		// with needpoint 100 asks for OpenByGem, and cnt 100 asks for OpenGamePoint. Both replies
		// reach dele_gp_box in Close.
		if (node.cnt < rewardDesc.needpoint)
		{
			WebSocketStateLobby.Instance.Request_BonusChests_OpenByGem((int)_type);
		}
		else
		{
			WebSocketStateLobby.Instance.Request_BonusChests_OpenGamePoint((int)_type);
		}
	}

	private void SetPageDele(DeleGenericOneParam<GamePointBonusChestType> _dele)
	{
		this.dele_gp_box = _dele;
	}

	private void SetPageDele(DeleGenericOneParam<int> _dele)
	{
		this.dele_free_box = _dele;
	}

	private void SetPageDele(DeleGenericNoParam _dele)
	{
		this.dele_tuto = _dele;
	}

	/// <summary>
	/// Returns the box_open name of the TCBox entry whose index matches. If no entry matches, it
	/// falls back to "gachabox_open_00".
	/// </summary>
	private string GetAnimNameGPChest(int _tcbox_id)
	{
		string result = "gachabox_open_00";
		TCBoxPrimeInfo tcboxPrimeInfo = ConfigData.theTCBoxDataTable.tcbox_list.Find((TCBoxPrimeInfo p) => p.tcbox_idx == _tcbox_id);
		if (tcboxPrimeInfo == null)
		{
			return result;
		}
		result = tcboxPrimeInfo.box_open;
		return result;
	}

	private void Handle_Response_Shop_TreasureBox_Buy(Response_Shop_TreasureBox_Buy _res)
	{
		// Shop and tutorial openings start their animation only when the reply arrives, using the
		// name stored earlier by SetPageData.
		this.anim.Play(this.anim_name_shop, 0, 0f);
		this.shop_res = _res;
		this.completeResponse = true;
		this.OpenGachaPage();
	}

	private void Handle_Response_Complete_LB_Tutorial(Response_Complete_LB_Tutorial _res)
	{
		this.anim.Play(this.anim_name_shop, 0, 0f);
		this.tuto_res = _res;
		this.completeResponse = true;
		this.OpenGachaPage();
	}

	private void Handle_Response_BonusChests_OpenGamePoint(Response_BonusChests_OpenGamePoint _res)
	{
		this.gp_res = _res;
		this.completeResponse = true;
		this.OpenGachaPage();
	}

	private void Handle_Response_BonusChests_OpenByGem(Response_BonusChests_OpenByGem _res)
	{
		this.gp_gem_res = _res;
		this.completeResponse = true;
		this.OpenGachaPage();
	}

	private void Handle_Response_BonusChests_OpenFree(Response_BonusChests_OpenFree _res)
	{
		this.free_res = _res;
		this.completeResponse = true;
		this.OpenGachaPage();
	}

	public override void PageRefresh(string _name)
	{
	}

	private void OnCompleteAnimPage(string _name)
	{
		// This is the animation half of the two-part wait. The page closes only when
		// completeResponse is also true.
		this.completeAnim = true;
		this.OpenGachaPage();
	}

	private void OpenGachaPage()
	{
		if (!this.completeAnim)
		{
			return;
		}
		if (!this.completeResponse)
		{
			return;
		}
		// Hides the first six children under the animator's transform before the page closes. The
		// animator's object must have at least six children, or GetChild fails.
		this.anim.transform.GetChild(0).gameObject.SetActive(false);
		this.anim.transform.GetChild(1).gameObject.SetActive(false);
		this.anim.transform.GetChild(2).gameObject.SetActive(false);
		this.anim.transform.GetChild(3).gameObject.SetActive(false);
		this.anim.transform.GetChild(4).gameObject.SetActive(false);
		this.anim.transform.GetChild(5).gameObject.SetActive(false);
		PageManager.Instance.ClosePage(base.name);
	}

	private Animator anim;

	private Response_Shop_TreasureBox_Buy shop_res;

	private Response_BonusChests_OpenFree free_res;

	private Response_BonusChests_OpenGamePoint gp_res;

	private Response_BonusChests_OpenByGem gp_gem_res;

	private Response_Complete_LB_Tutorial tuto_res;

	/// <summary>
	/// Both booleans are set only by the handlers above and cleared only in Open.
	/// </summary>
	private bool completeAnim;

	private bool completeResponse;

	private DeleGenericOneParam<GamePointBonusChestType> dele_gp_box;

	private DeleGenericOneParam<int> dele_free_box;

	private DeleGenericNoParam dele_tuto;

	private string anim_name_shop;
}

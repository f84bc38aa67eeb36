/*
 * Drives a two-tab shop screen. Awake wires the tab toggles and the terms buttons, loads the item
 * prefabs and opens the package tab. EnterShopMakeList rebuilds every section: it destroys the old
 * item objects, makes one prefab copy per server entry or table row, and stacks the section
 * containers downward by their grid heights. UpdateShopList then fills those items by index from
 * the same sources, so both methods must walk the data in the same order. Jump buttons scroll to a
 * section through SpringPanel, and a gem or gold jump pressed before the first build is stored and
 * replayed when the build ends. A coroutine counts down to the daily card refresh and then asks
 * the server to enter the shop again.
 */
using System.Collections;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Shops;
using DLL_DataTables;
using DLL_DataTables.Shops;
using UnityEngine;
using System.Linq;
using System;
using SystemLanguage = DLL_Common.Enums.SystemLanguage;

public class ShopController : MonoBehaviour {

	public enum ShopState
	{
		none,
		package,
		goods
	}

	GameObject goGoogs;
	UIPanel panel;
	SpringPanel spring;
	UIScrollView sv;

	GameObject goPackage;
	UIPanel panel_package;
	SpringPanel spring_package;
	UIScrollView sv_package;
    
    UIToggle tg_package;
	UIToggle tg_googs;
	/// <summary>
	/// none is the enum's default value, so the first OnClickPackage call from Awake passes the
	/// same-state check unless the inspector set another value.
	/// </summary>
	public ShopState state;

	// 상품 박스를 넣어줘야하는데, 굳이 갖고있을 필요는 없는거같기도?

	public List<GameObject> lsPackage = new List<GameObject>();
	/// <summary>
	/// Each list holds one section's item objects in display order, and UpdateShopList addresses
	/// them by the index of the data they were made from.
	/// </summary>
	public List<GameObject> lsDailyCard = new List<GameObject>();
	public List<GameObject> lsGem = new List<GameObject>();
	public List<GameObject> lsGold = new List<GameObject>();
	public List<GameObject> lsChest = new List<GameObject>();
	public List<GameObject> lsDice = new List<GameObject>();

	Transform tran;
	Transform trScroll;
	GameObject pre_package;
	GameObject pre_chest;
	GameObject pre_character;
	GameObject pre_gem;
	GameObject pre_gold;
	GameObject pre_dice;
	/// <summary>
	/// Set to true only at the end of EnterShopMakeList; before that, the jump methods have no
	/// laid-out containers to measure.
	/// </summary>
	bool isCompleteMake = false;
	/// <summary>
	/// Holds a gem or gold jump that was pressed before the list existed; EnterShopMakeList calls
	/// it once building ends.
	/// </summary>
	DeleGenericNoParam deleClickQuickGO;

	// Use this for initialization
	void Awake () {
		// Both tabs are found by name once; each scroll view's UIPanel, SpringPanel and
		// UIScrollView sit on the same object.
		goGoogs = Util.FindChildRecursive(gameObject, "Googs");
		goPackage = Util.FindChildRecursive(gameObject, "Package");

		panel = Util.FindChildRecursive(gameObject, "ScrollViewGoogs").GetComponent<UIPanel>();
		spring = panel.GetComponent<SpringPanel>();
		sv = panel.GetComponent<UIScrollView>();

		panel_package = Util.FindChildRecursive(gameObject, "ScrollViewPackage").GetComponent<UIPanel>();
		spring_package = panel_package.GetComponent<SpringPanel>();
		sv_package = panel_package.GetComponent<UIScrollView>();

		lsPackage.Clear();
		lsDailyCard.Clear();
		lsGem.Clear();
		lsGold.Clear();
		lsChest.Clear();
		lsDice.Clear();

		EventDelegate event_chungyak = new EventDelegate(this, "OnClickChungYak");
		// The Korean cancellation containers, one per tab, share one handler for their
		// Button_more.
		Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Container_Cancel_Kor").gameObject, "Button_more").GetComponent<UIButton>().onClick.Add(event_chungyak);
		Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").gameObject, "Button_more").GetComponent<UIButton>().onClick.Add(event_chungyak);

		// 버튼
		tg_package = Util.FindChildRecursive(gameObject, "Toggle_0").GetComponent<UIToggle>();
		tg_googs = Util.FindChildRecursive(gameObject, "Toggle_1").GetComponent<UIToggle>();

		EventDelegate e_package = new EventDelegate(this, "OnClickPackage");
		tg_package.GetComponent<UIButton>().onClick.Add(e_package);

		EventDelegate e_googs = new EventDelegate(this, "OnClickGoogs");
		tg_googs.GetComponent<UIButton>().onClick.Add(e_googs);



		// Prefabs are loaded once and copied for every item in EnterShopMakeList; pre_character is
		// the one used for daily cards.
		pre_package = Resources.Load("LobbyItem/ShopItem_Package") as GameObject;
		pre_chest = Resources.Load("LobbyItem/ShopItem_Chest") as GameObject;
		pre_character = Resources.Load("LobbyItem/ShopItem_Character") as GameObject;
		pre_gem = Resources.Load("LobbyItem/ShopItem_Gem") as GameObject;
		pre_gold = Resources.Load("LobbyItem/ShopItem_Gold") as GameObject;
		pre_dice = Resources.Load("LobbyItem/ShopItem_Dice") as GameObject;
		isCompleteMake = false;
		deleClickQuickGO = null;

		// 초기 상태 셋팅
		tg_package.Set (true, true);
		// Because state is still none here, OnClickPackage is not skipped and shows the package
		// tab.
		OnClickPackage ();
	}

	/// <summary>
	/// Countdown state of NewCardTimer, in the units of GameManager.GametimeSinceStartup.
	/// </summary>
	private int end_time = 0;
	private int remain = 0;

	public void OnClickPackage()
	{
		// Clicking the tab that is already active does nothing, so its scroll view is not set up
		// again on every tap.
		if (state == ShopState.package)
			return;
		// update the toggle state
		tg_package.Set(true, true);
		tg_googs.Set(false, true);
		state = ShopState.package;

		goPackage.SetActive (true);
		goGoogs.SetActive (false);
		// Every component under the tab that has InitScrollView_Add receives the tab root;
		// DontRequireReceiver stops objects without that method from raising errors.
		goPackage.BroadcastMessage("InitScrollView_Add", goPackage, SendMessageOptions.DontRequireReceiver);
		panel_package.Refresh();
	}

	public void OnClickGoogs()
	{
		if (state == ShopState.goods)
			return;
		// update the toggle state
		tg_package.Set(false, true);
		tg_googs.Set(true, true);
		state = ShopState.goods;

		goGoogs.SetActive(true);
		goPackage.SetActive(false);

		goGoogs.BroadcastMessage("InitScrollView_Add", goGoogs, SendMessageOptions.DontRequireReceiver);
		panel.Refresh();

	}

	void OnClickChungYak()
	{
		// Opens the Korean terms page outside the game through the system URL handler.
		Application.OpenURL("http://terms.example/termskr/");
	}

	public void OnClickHotDeal_GO()
	{
		// 한정 특가 상품은 만들지 않는다
	}

	public void OnClickCard_GO()
	{
	}

	public void OnClickPackage_GO()
	{
		// 패키지는 최상단으로 넘어간다. 그냥.
		if (isCompleteMake) {
			// Unlike the gem and gold jumps, a press that comes before the list is built is
			// dropped, not stored.
			spring_package.target = new Vector3(0, 0, 0);
			spring_package.enabled = true;
		}
	}

	public void OnClickGEM_GO()
	{
		if (isCompleteMake) {
			// Containers sit at zero or negative y, so the absolute value is how far the content
			// must move up. For example, a gem container at y = -1450 gives a spring target of (0,
			// 1450, 0).
			float y = Mathf.Abs(Util.FindChildRecursive(gameObject, "Container_Gem").transform.localPosition.y);
			spring.target = new Vector3(0, Mathf.Abs(y), 0);
			spring.enabled = true;
		} else {
			// Stored instead of scrolled. EnterShopMakeList calls it after setting isCompleteMake,
			// so on that call the method takes the scrolling branch.
			deleClickQuickGO = new DeleGenericNoParam(OnClickGEM_GO);
		}
	}

	public void OnClickGOLD_GO()
	{
		if (isCompleteMake) {
			float y = Mathf.Abs(Util.FindChildRecursive(gameObject, "Container_Gold").transform.localPosition.y);
			float plus_Y = 38f;
			float addKoreaY = 167f;
			// Trace: a gold container at y = -2000 gives 2000 - 38 = 1962 for Korean, and 1962 -
			// 167 = 1795 for every other language.
			float result_Y = y - plus_Y;

			if (MonoSingleton<MyUserData>.instance.language != SystemLanguage.Korean)
			{
				result_Y -= addKoreaY;
			}

			spring.target = new Vector3(0, result_Y, 0);
			spring.enabled = true;
		} else {
			deleClickQuickGO = new DeleGenericNoParam(OnClickGOLD_GO);
		}
	}

	void OnDragStarted()
	{
	}

	void RemoveConnerItem(string _conner)
	{
		GameObject conner = Util.FindChildRecursive(gameObject, _conner);
		// Only the first UIGrid under the container is emptied.
		UIGrid grid = conner.GetComponentInChildren<UIGrid>();
		foreach( Transform grandchild in grid.GetChildList()) {
			grid.RemoveChild(grandchild);
			// Destroy takes effect at the end of the frame, so unparenting first is what drops the
			// item from grid.transform.childCount at once. EnterShopMakeList counts rows from that
			// childCount in the same frame.
			grandchild.parent = null;
			Destroy( grandchild.gameObject );
		}
	}

	/// <summary>
	/// 상점 관련 아이템 리스트를 만든다.
	/// </summary>
	public void EnterShopMakeList()
	{
		// Without server shop data nothing is removed or built, and isCompleteMake keeps its old
		// value.
		if (MonoSingleton<MyUserData>.instance.srvShop == null)
			return;
		
		// height is the y where the next section's top goes, moving down from 0; blank is the gap
		// added after each section.
		float height = 0f;
		float blank = 100f;
		
		Transform trPanel = panel.transform;
		
		// 컨테이너 껏다 키는 작업
		trPanel.GetChild(0).gameObject.SetActive(false);
		trPanel.GetChild(1).gameObject.SetActive(false);
		trPanel.GetChild(2).gameObject.SetActive(false);
		trPanel.GetChild(3).gameObject.SetActive(false);
		trPanel.GetChild(4).gameObject.SetActive(false);
		trPanel.GetChild(5).gameObject.SetActive(false);

		// Resetting the panel position and clip offset puts the goods scroll view back at its top
		// before the sections are placed.
		panel.transform.localPosition = Vector3.zero;
		panel.clipOffset = Vector2.zero;
		
		// 컨테이너 안에들어 있는 overitem은 지우기
		lsPackage.Clear();
		lsDailyCard.Clear();
		lsGem.Clear();
		lsGold.Clear();
		lsChest.Clear();
		lsDice.Clear();
		
		RemoveConnerItem("Container_HotDeal");
		RemoveConnerItem("Container_Chest");
		RemoveConnerItem("Container_DailyCard");
		RemoveConnerItem("Container_Gem");
		RemoveConnerItem("Container_Gold");
		RemoveConnerItem("Container_Dice");

		Util.FindChildRecursive(gameObject, "Lobby_Shop_Loading").SetActive(false);

		// 한정 상품 리스트
		{
			// Packages are laid out from height 0 in their own tab, and that tab's cancellation
			// block is placed right under them.
			if (MonoSingleton<MyUserData>.instance.srvShop.thePackageList != null)
			{
				GameObject conner = Util.FindChildRecursive(gameObject, "Container_HotDeal");
				conner.SetActive(true);
				conner.transform.localPosition = new Vector3(0, height, 0);
				
				UIGrid grid = conner.GetComponentInChildren<UIGrid>();

				foreach (var v in MonoSingleton<MyUserData>.instance.srvShop.thePackageList)
				{
					GameObject goItem = GameObject.Instantiate(pre_package) as GameObject;
					Util.AttachTransform(goItem, grid.transform);
					lsPackage.Add(goItem);
				}

				grid.Reposition();
				// Rows are counted with integer division. For example, 7 items with maxPerLine 3
				// give 1 + 6/3 = 3 rows; with cellHeight 180 that is 540, so height drops by 640.
				// An empty grid still counts one row when maxPerLine is above 1, and a maxPerLine
				// of 0 throws DivideByZeroException.
				var height_item = grid.cellHeight * (1 + (grid.transform.childCount - 1) / grid.maxPerLine);
				height -= blank + height_item;
			}
			// 한국인 인경우에는 패키지탭에 붙어있어야한다.
			if (MonoSingleton<MyUserData>.instance.language == SystemLanguage.Korean)
			{
				Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").SetActive(true);
				Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").transform.localPosition = new Vector3(0, height, 0);
			}
			else
			{
				Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").SetActive(false);
				Util.FindChildRecursive(gameObject, "Container_Cancel_Kor_Pack").transform.localPosition = new Vector3(0, height, 0);
			}

			// The goods tab has its own coordinate space, so layout starts again at 0 for the
			// chest section.
			height = 0;
		}
		
		// 상자 상품 리스트
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_Chest");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, height, 0);
			
			UIGrid grid = conner.GetComponentInChildren<UIGrid>();

			// Only rows whose bb_id matches the user's rankGameSummary.bbid are kept.
			// UpdateShopList repeats this exact query, so item i receives row i.
			List<TreasureBoxDesc> lsDesc = ConfigData.theShop_StableProductsDataTable.corner_treasurebox.Where(p => p.bb_id == MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid).OrderBy(row => row.orderid).ToList();
			foreach (var desc in lsDesc)
			{
				GameObject goItem = GameObject.Instantiate(pre_chest) as GameObject;
				Util.AttachTransform(goItem, grid.transform);
				lsChest.Add(goItem);
			}
			
			grid.Reposition();
			var height_item = grid.cellHeight * (1 + (grid.transform.childCount - 1) / grid.maxPerLine);
			height -= blank + height_item;
		}
		
		// 주사위 프로젝트 상품
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_Dice");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, height, 0);
			
			UIGrid grid = conner.GetComponentInChildren<UIGrid>();
			
			// Dice rows are picked by the raw itm_type value 2004 and ordered by SICODE, the same
			// query UpdateShopList uses.
			List<CommonProductDesc> lsDesc = ConfigData.theShop_StableProductsDataTable.corner_common
				.Where (p => (int)p.itm_type == 2004)
				.OrderBy(row => ((IShopCornerDesc)row).SICODE).ToList();
			foreach (var desc in lsDesc)
			{
				GameObject goItem = GameObject.Instantiate(pre_dice) as GameObject;
				Util.AttachTransform(goItem, grid.transform);
				lsDice.Add(goItem);
			}
			
			grid.Reposition();
			var height_item = grid.cellHeight * (1 + (grid.transform.childCount - 1) / grid.maxPerLine);
			height -= blank + height_item;
		}

		// 일일 카드
		if (MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner != null)
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_DailyCard");

			// The timer is started and stopped by name, so the string StopCoroutine ends any timer
			// left by an earlier build and only one countdown runs.
			StopCoroutine("NewCardTimer");
			StartCoroutine("NewCardTimer", MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.remainTime);
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, height, 0);

			UIGrid grid = conner.GetComponentInChildren<UIGrid>();
			
			// One slot is made per daily card entry; UpdateShopList maps entries to slots by key,
			// not by position.
			foreach (var v in MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList)
			{
				GameObject goItem = GameObject.Instantiate(pre_character) as GameObject;
				Util.AttachTransform(goItem, grid.transform);
				lsDailyCard.Add(goItem);
			}

			grid.Reposition();
			var height_item = grid.cellHeight * (1 + (grid.transform.childCount - 1) / grid.maxPerLine);
			height -= blank + height_item;
		}
		
		// 보석
		if (MonoSingleton<MyUserData>.instance.srvShop.theCommon_GemList != null)
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_Gem");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, height, 0);

			UIGrid grid = conner.GetComponentInChildren<UIGrid>();
			
			foreach (var v in MonoSingleton<MyUserData>.instance.srvShop.theCommon_GemList)
			{
				GameObject goItem = GameObject.Instantiate(pre_gem) as GameObject;
				Util.AttachTransform(goItem, grid.transform);
				lsGem.Add(goItem);
			}

			grid.Reposition();
			var height_item = grid.cellHeight * (1 + (grid.transform.childCount - 1) / grid.maxPerLine);
			height -= blank + height_item;
		}
		
		// 골드
		{
			GameObject conner = Util.FindChildRecursive(gameObject, "Container_Gold");
			conner.SetActive(true);
			conner.transform.localPosition = new Vector3(0, height, 0);

			UIGrid grid = conner.GetComponentInChildren<UIGrid>();
			
			List<CommonProductDesc> lsDesc = ConfigData.theShop_StableProductsDataTable.corner_common.Where (p => p.itm_type == RewardType.Reward_FC_Gold).OrderBy(row => ((IShopCornerDesc)row).SICODE).ToList();
			foreach (var desc in lsDesc)
			{
				GameObject goItem = GameObject.Instantiate(pre_gold) as GameObject;
				Util.AttachTransform(goItem, grid.transform);
				lsGold.Add(goItem);
			}
			
			grid.Reposition();
			var height_item = grid.cellHeight * (1 + (grid.transform.childCount - 1) / grid.maxPerLine);
			height -= blank + height_item;
		}
		
		// 한국인 인경우에는 골드밑에 붙어있어야한다.
		if (MonoSingleton<MyUserData>.instance.language == SystemLanguage.Korean)
		{
			// Child 5 is the goods tab's cancellation block; it is placed under gold even when
			// hidden.
			trPanel.GetChild(5).gameObject.SetActive(true);
			trPanel.GetChild(5).localPosition = new Vector3(0, height, 0);
		}
		else
		{
			trPanel.GetChild(5).gameObject.SetActive(false);
			trPanel.GetChild(5).localPosition = new Vector3(0, height, 0);
		}

		// UpdateShopList must run after the items exist. The flag is set before the replay so that
		// a stored jump scrolls instead of storing itself again.
		LobbyGUIManager.Instance.RefreshDrag(gameObject);
		UpdateShopList();
		isCompleteMake = true;

		if (deleClickQuickGO != null)
			deleClickQuickGO();
		deleClickQuickGO = null;
	}

	IEnumerator NewCardTimer(int _time)
	{
		GameObject conner = Util.FindChildRecursive(this.gameObject, "Container_DailyCard");
		UILabel lbNext = Util.FindChildRecursive(conner, "Label_Next").GetComponent<UILabel>();
		lbNext.gameObject.SetActive(true);

		// Example: _time 3600 at game time 1000 gives end_time 4600. remain starts at end_time, so
		// the loop runs at least once whenever end_time is positive.
		end_time = GameManager.GametimeSinceStartup + _time;
		remain = end_time;
		while (remain > 0)
		{
			remain = end_time - GameManager.GametimeSinceStartup;
			// Util.sb is a shared builder, so it is emptied before each label text is built.
			Util.sb.Remove(0, Util.sb.Length);
			Util.sb.Append(Util.GetCaption("caption_shop_005"));
			Util.sb.Append(" : ");
			Util.sb.Append(Util.GetStringTimerUnit_Day(remain));
			lbNext.text = Util.sb.ToString();
			yield return Util.GetWaitForSeconds(1);
		}

		// Reached once remain is zero or below, after the label has shown that last value; the
		// shop is then requested from the server again.
		WebSocketStateLobby.Instance.Request_Shop_Enter ();

		yield return null;
	}

	public void UpdateShopList()
	{
		if (MonoSingleton<MyUserData>.instance.srvShop == null)
			return;

		// 한정상품 리스트
		int idx = 0;
		if (MonoSingleton<MyUserData>.instance.srvShop.thePackageList != null)
		{
			foreach (PackageProduct v in MonoSingleton<MyUserData>.instance.srvShop.thePackageList)
			{
				if (idx > lsPackage.Count - 1)
					continue;

				// idx 가 0 일 경우 lsPackage[0] 에 표시된다
				ShopItemController shopItem = lsPackage[idx].GetComponent<ShopItemController>();
				shopItem.SetPackage(v);
				idx++;
			}
		}

		idx = 0;
		List<TreasureBoxDesc> lsDesc = ConfigData.theShop_StableProductsDataTable.corner_treasurebox.Where(p => p.bb_id == MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid).OrderBy(row => row.orderid).ToList();
		foreach (var desc in lsDesc)
		{
			if (idx > lsChest.Count - 1)
				continue;
			
			ShopItemController shopItem = lsChest[idx].GetComponent<ShopItemController>();
			shopItem.SetChest(desc);
			idx++;
		}

		idx = 0;
		// This local shadows the lsDice field, so the field is reached through this.lsDice below.
		List<CommonProductDesc> lsDice = ConfigData.theShop_StableProductsDataTable.corner_common
			.Where (p => (int)p.itm_type == 2004)
			.OrderBy(row => ((IShopCornerDesc)row).SICODE).ToList();
		foreach (var desc in lsDice)
		{
			if (idx > this.lsDice.Count - 1)
				continue;
			
			ShopItemController shopItem = this.lsDice[idx].GetComponent<ShopItemController>();
			shopItem.SetDice(desc);
			idx++;
		}

		// 일일 카드
		if (MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner != null)
		{
			foreach (var kv in MonoSingleton<MyUserData>.instance.srvShop.theDailyCardCorner.innerList)
			{
				// Keys are treated as 1-based slots: key 1 fills lsDailyCard[0]. Keys above the
				// slot count are skipped, and a key of 0 or less would index below 0 and throw.
				if (kv.Key > lsDailyCard.Count)
					continue;

				ShopItemController shopItem = lsDailyCard[kv.Key - 1].GetComponent<ShopItemController>();
				shopItem.SetDailyCard(kv.Key);
			}
		}

		// 보석
		idx = 0;
		if (MonoSingleton<MyUserData>.instance.srvShop.theCommon_GemList != null)
		{
			foreach (var v in MonoSingleton<MyUserData>.instance.srvShop.theCommon_GemList)
			{
				if (idx > lsGem.Count - 1)
					continue;

				ShopItemController shopItem = lsGem[idx].GetComponent<ShopItemController>();
				shopItem.SetGem(v);
				idx++;
			}
		}

		idx = 0;
		List<CommonProductDesc> lsDescGold = ConfigData.theShop_StableProductsDataTable.corner_common.Where (p => p.itm_type == RewardType.Reward_FC_Gold).OrderBy(row => ((IShopCornerDesc)row).SICODE).ToList();
		foreach (var desc in lsDescGold)
		{
			if (idx > lsGold.Count - 1)
				continue;
			
			ShopItemController shopItem = lsGold[idx].GetComponent<ShopItemController>();
			shopItem.SetGold(desc);
			idx++;
		}
	}

	public void RefreshDailyCard()
	{
		// Each refresh method forwards a message by name to every item in one list; items without
		// a matching handler are passed over.
		foreach (var v in lsDailyCard)
		{
			v.SendMessage("UpdateDailyCard", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void RefreshDailyCard_Price()
	{
		foreach (var v in lsDailyCard)
		{
			v.SendMessage("UpdateDailyCard_Price", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void RefreshDiceCard()
	{
		foreach (var v in lsDice)
		{
			v.SendMessage("UpdateDiceCard", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void RefreshPackage()
	{
		foreach (var v in lsPackage)
		{
			v.SendMessage("UpdatePackageItem", SendMessageOptions.DontRequireReceiver);
		}
	}
}

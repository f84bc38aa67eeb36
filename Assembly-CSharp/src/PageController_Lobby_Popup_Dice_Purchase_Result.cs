/*
 * Shows a bought dice's first base option and first added option, each as an icon from the dice
 * option table plus its value. It also turns on a purchase effect, which Close turns off again.
 * The close and OK buttons both close the page, and the info button opens the dice skill list
 * popup.
 */
using UnityEngine;
using DLL_Common.Shops;
using DLL_Common.UserAssets;
using DLL_DataTables.UserAssets;
using DLL_DataTables;
using DLL_DataTables.Cards;
using DLL_Common.Protocol.Lobby;

public class PageController_Lobby_Popup_Dice_Purchase_Result : PageController
{
	UtilComponent comp;
	
	public PageController_Lobby_Popup_Dice_Purchase_Result()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		
		comp = this.GetComponentInChildren<UtilComponent> ();
		comp.InitComponent ();
		
		EventDelegate OK = new EventDelegate (this, "OnClickClose");
		comp.GetButton ("Button_Close").onClick.Add (OK);
		comp.GetButton ("Button_OK").onClick.Add (OK);

		EventDelegate Cancel = new EventDelegate (this, "OnClickDiceInfo");
		comp.GetButton ("Button_info").onClick.Add (Cancel);
	}
	
	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
	}
	
	public override void Close() 
	{
		base.Close ();
		// With the effect off, the next open stays without it until SetPageData turns it on.
		comp.GetGameObject("FX_dice_buy").SetActive(false);
	}
	
	private void SetPageData(string _result)
	{
	}
	
	private void SetPageData(int _index)
	{
		// Requires a dice with this ID in the user's server data and at least one entry in each
		// option list; otherwise the accesses below throw.
		DiceItem my_dice = MonoSingleton<MyUserData>.instance.srvData.diceList.Find (p => p.ID == _index);

		comp.GetSprite ("Sprite_Icon_DiceSkill0").spriteName = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find (p => p.dice_opt == my_dice.opts.base_list [0].dice_opt).opt_icon;
		comp.GetSprite ("Sprite_Icon_DiceSkill1").spriteName = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find (p => p.dice_opt == my_dice.opts.add_list [0].dice_opt).opt_icon;
		comp.GetLabel ("Label_Dice_Skill_Num0").text = my_dice.opts.base_list [0].value.ToString ();
		comp.GetLabel ("Label_Dice_Skill_Num1").text = my_dice.opts.add_list [0].value.ToString ();

		comp.GetGameObject ("FX_dice_buy").SetActive (true);
	}
	
	public override void PageRefresh(string _name)
	{
	}
	
	void OnClickFreeAD()
	{
	}
	
	void OnClickClose() 
	{
		PageManager.Instance.ClosePage(this.gameObject.name);
	}

	void OnClickDiceInfo()
	{
		PageManager.Instance.OpenPage( "Popup_Dice_SkillList", string.Empty, null);
	}
}

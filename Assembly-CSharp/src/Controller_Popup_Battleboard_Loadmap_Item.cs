/*
 * Shows one reward-track entry and lets the player claim it. SetRoadmapItem looks up the entry's
 * table row, hides every prize visual and then turns on the one that matches the reward type.
 * UpdateItem sorts the entry into a state from the player's claimed list and point total, plays
 * the matching animation and lights one background child. cur_state is shared between UpdateItem
 * and the click handler. Awake must run first, because it caches comp, anim and trBg.
 */
using UnityEngine;
using DLL_Common;
using DLL_Common.Enums;
using DLL_DataTables;
using System;

public class Controller_Popup_Battleboard_Loadmap_Item : MonoBehaviour
{
	/// <summary>
	/// Lookup helper for named child widgets. InitComponent must run before any GetLabel, GetSprite
	/// or GetGameObject call.
	/// </summary>
	private UtilComponent comp;

	private Animator anim;
	private int index;
	private int bbid;

	private Transform trBg;

	/// <summary>
	/// 0 means there is no state (nothing is loaded or the row is missing), 1 means locked, 2 means
	/// claimable and 3 means claimed. States 1 to 3 select background child cur_state-1.
	/// </summary>
	private int cur_state;

	// Use this for initialization
	void Awake()
	{
		comp = GetComponent<UtilComponent>();
		comp.InitComponent();
		anim = GetComponentInChildren<Animator>();

		// NGUI finds the handler by its method name string, so renaming OnClickRoadItem silently
		// unbinds the button.
		EventDelegate ed = new EventDelegate(this, "OnClickRoadItem");
		comp.GetButton("Reward").onClick.Add(ed);
		trBg = comp.GetGameObject("Bg").transform;
		// Index 0 marks an item that was never set, and the click handler ignores it.
		index = 0;
	}


	public void SetRoadmapItem(int _idx, int _bbid)
	{
		// The idle animation is reset before the lookup, so a reused item whose index is missing
		// still plays idle. Its old prize visuals and background are left as they were.
		anim.Play("lobby_loadmap_reward_item_idle", 0, 0f);
		index =_idx;
		bbid = _bbid;
		if (!ConfigData.theRoadMapDataTable.dic_roadmap.ContainsKey(_idx))
			return;

		DLL_DataTables.RoadMap.RoadMapDesc desc = ConfigData.theRoadMapDataTable.dic_roadmap[_idx];

		comp.GetLabel("Label_Bounty").text = desc.btpt.ToString();
		// All four prize groups are hidden first so that only the matching one shows. An unlisted
		// reward type leaves all of them hidden.
		comp.GetGameObject("Sprite_Icon_Gold").SetActive(false);
		comp.GetGameObject("Sprite_Icon_Gem").SetActive(false);
		comp.GetGameObject("Sprite_Icon_Box1").SetActive(false);
		comp.GetGameObject("Character").SetActive(false);
		switch (desc.reward_type)
		{
			case RewardType.Reward_FC_Gold:
				SetGold(desc.reward_v1);
				break;
			case RewardType.Reward_FC_Gem:
				SetGem(desc.reward_v1);
				break;
			case RewardType.Reward_Pack_TCBox:
				SetBox(desc.reward_v1, desc.reward_v2); // desc.reward_v2 count
				break;
			case RewardType.Reward_ITM_CaptainCard:
				SetCardCaptain(desc.reward_v1, desc.reward_v2);
				break;
			case RewardType.Reward_ITM_ShipCard:
				SetCardShip(desc.reward_v1, desc.reward_v2);
				break;
			case RewardType.Reward_ITM_CrewCard:
				SetCardCrew(desc.reward_v1, desc.reward_v2);
				break;
		}

		UpdateItem();
	}
	#region Set Reward
	private void SetGold(int _value)
	{
		comp.GetGameObject("Sprite_Icon_Gold").SetActive(true);
		// N0 adds group separators and no decimals, so 12000 becomes "12,000" in an English
		// culture. Both number labels always get the same text.
		comp.GetLabel("Label_Num").text = _value.ToString("N0");
		comp.GetLabel("Label_Num01").text = _value.ToString("N0");
	}
	private void SetGem(int _value)
	{
		comp.GetGameObject("Sprite_Icon_Gem").SetActive(true);
		comp.GetLabel("Label_Num").text = _value.ToString("N0");
		comp.GetLabel("Label_Num01").text = _value.ToString("N0");
	}
	private void SetBox(int _box, int _count)
	{
		comp.GetGameObject("Sprite_Icon_Box1").SetActive(true);
		comp.GetLabel("Label_Num").text = _count.ToString("N0");
		comp.GetLabel("Label_Num01").text = _count.ToString("N0");

		// Find returns null when no box has this index, so the box must exist in the table before
		// desc.icon is read.
		DLL_DataTables.DropContainers.TCBoxPrimeInfo desc = ConfigData.theTCBoxDataTable.tcbox_list.Find(p => p.tcbox_idx == _box);

		comp.GetSprite("Sprite_Icon_Box1").spriteName = desc.icon;
		comp.GetSprite("Sprite_Icon_Box2").spriteName = desc.icon;
		comp.GetSprite("Sprite_Icon_Box3").spriteName = desc.icon;
	}
	private void SetCardCaptain(int _cidx, int _count)
	{
		comp.GetGameObject("Character").SetActive(true);
		comp.GetLabel("Label_Num").text = _count.ToString("N0");
		comp.GetLabel("Label_Num01").text = _count.ToString("N0");
		DLL_DataTables.UserAssets.CaptainCardDesc desc = ConfigData.theCaptainCardDataTable.card_list.Find(p => p.cidx == _cidx);

		// Captain rewards always use the epic frame and ship rewards always use the normal frame.
		// Only crew rewards take their frame from the grade.
		comp.GetSprite("Sprite_character_Frame").spriteName = ConfigData.Frame_Efic;
		comp.GetSprite("Sprite_character_img").atlas = LobbyGUIManager.Instance.atlas_cap;
		comp.GetSprite("Sprite_character_img").spriteName = desc.icon;
	}
	private void SetCardShip(int _cidx, int _count)
	{
		comp.GetGameObject("Character").SetActive(true);
		comp.GetLabel("Label_Num").text = _count.ToString("N0");
		comp.GetLabel("Label_Num01").text = _count.ToString("N0");
		DLL_DataTables.UserAssets.ShipCardDesc desc = ConfigData.theShipCardDataTable.card_list.Find(p => p.cidx == _cidx);

		comp.GetSprite("Sprite_character_Frame").spriteName = ConfigData.Frame_Normal;
		comp.GetSprite("Sprite_character_img").atlas = LobbyGUIManager.Instance.atlas_cap;
		comp.GetSprite("Sprite_character_img").spriteName = desc.icon;
	}
	private void SetCardCrew(int _cidx, int _count)
	{
		comp.GetGameObject("Character").SetActive(true);
		comp.GetLabel("Label_Num").text = _count.ToString("N0");
		comp.GetLabel("Label_Num01").text = _count.ToString("N0");
		DLL_DataTables.UserAssets.CrewCardDesc desc = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _cidx);

		string frame = ConfigData.Frame_Normal;
		// Grades 1 to 4 map to normal, rare, epic and legend frames. Any other grade falls back to
		// normal.
		switch (desc.grade)
		{
			case 1:
				frame = ConfigData.Frame_Normal;
				break;
			case 2:
				frame = ConfigData.Frame_Rare;
				break;
			case 3:
				frame = ConfigData.Frame_Efic;
				break;
			case 4:
				frame = ConfigData.Frame_Legend;
				break;
			default:
				frame = ConfigData.Frame_Normal;
				break;
		}
		comp.GetSprite("Sprite_character_Frame").spriteName = frame;
		comp.GetSprite("Sprite_character_img").atlas = LobbyGUIManager.Instance.atlas_crew;
		comp.GetSprite("Sprite_character_img").spriteName = desc.icon;
	}

	#endregion

	public void UpdateItem()
	{
		// The three background children belong to states 1, 2 and 3 in that order. All of them are
		// cleared on every refresh.
		trBg.GetChild(0).gameObject.SetActive(false);
		trBg.GetChild(1).gameObject.SetActive(false);
		trBg.GetChild(2).gameObject.SetActive(false);
		cur_state = 0;
		// When no claimed list has arrived yet, the state stays 0, no background is shown and the
		// reward animation plays.
		if (MonoSingleton<MyUserData>.instance.srvRoadmap == null)
		{
			anim.Play("lobby_loadmap_item_reward", 0, 0f);
			return;
		}
		// 받은 보상인지 체크
		bool isReward = MonoSingleton<MyUserData>.instance.srvRoadmap.Contains(index);
		
		// 받은 보상이면 3
		if (isReward)
		{ 
			cur_state = 3;
		}
		else if (!ConfigData.theRoadMapDataTable.dic_roadmap.ContainsKey(index))
		{
			cur_state = 0;
		}
		else
		{
			DLL_DataTables.RoadMap.RoadMapDesc desc = ConfigData.theRoadMapDataTable.dic_roadmap[index];

			// 포인트가 키보다 높지 않으면 1
			if (desc.btpt > MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt)
			{
				cur_state = 1;
			}
			else
			{	// 보상을 받지 않았고 포인트가 높으면 2

				cur_state = 2;
			}
		}
		if (cur_state == 2)
		{
			anim.Play("lobby_loadmap_item_reward", 0, 0f);
		}
		else
		{
			anim.Play("lobby_loadmap_reward_item_idle", 0, 0f);
		}
		// State 0 leaves every background child off. State 3, for example, turns on child 2.
		if (cur_state > 0)
			trBg.GetChild(cur_state-1).gameObject.SetActive(true);

	}

	private void OnClickRoadItem()
	{ 
		if (index == 0 || !ConfigData.theRoadMapDataTable.dic_roadmap.ContainsKey(index))
			return;

		if (cur_state == 3)
			return;

		DLL_DataTables.RoadMap.RoadMapDesc desc = ConfigData.theRoadMapDataTable.dic_roadmap[index];

		// Points are checked again here instead of relying on cur_state, so a claim can also go
		// through while cur_state is 0.
		if (desc.btpt > MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt)
			return;

		// Nothing here changes cur_state. UpdateItem has to run again before the entry shows as
		// claimed.
		PageManager.Instance.OpenPage("Popup_Gacha", string.Empty, null);
		WebSocketStateLobby.Instance.Request_RoadMap_TakeReward(bbid, index);
	}
}

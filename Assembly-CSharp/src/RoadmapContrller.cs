/*
 * Draws a progress bar for the player's current battle-board band, with reward markers along it.
 * Awake caches the widgets and the width of the marker container. Init clears earlier markers,
 * finds the band for the current board id and labels its bounty range. It then places one marker
 * per roadmap row, in proportion to that row's points within the band, and sets the bar to the
 * player's points the same way. UpdateRoadMap refreshes only the markers made by the last Init.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_DataTables.RoadMap;
using DLL_DataTables.RankGames;

public class RoadmapContrller : MonoBehaviour {
	private GameObject goNew;
	private UISlider	slider;
	private UILabel		lbMin;
	private UILabel		lbMax;
	
	private GameObject pre_task;
	private Transform trTaskRoot;
	private float rootDist;
	/// <summary>
	/// Markers made by Init, kept so the next Init can destroy them and UpdateRoadMap can refresh
	/// them.
	/// </summary>
	private List<Controller_Popup_Battleboard_Loadmap_Item> lsRoadReward = new List<Controller_Popup_Battleboard_Loadmap_Item>();
	
	public void Awake()
	{
		goNew = Util.FindChildRecursive(gameObject, "Sprite_New");
		slider = Util.FindChildRecursive(gameObject, "ProgressBar").GetComponent<UISlider>();
		lbMin = Util.FindChildRecursive(gameObject, "Label_Min").GetComponent<UILabel>();
		lbMax = Util.FindChildRecursive(gameObject, "Label_Max").GetComponent<UILabel>();

		trTaskRoot = Util.FindChildRecursive(this.gameObject, "Container_LoadMap").transform;
		// The container's width in local units; each marker's x position is a fraction of this
		// width.
		rootDist = trTaskRoot.GetComponent<UIWidget>().localSize.x;
		
		pre_task = ObjectLoader.Instance.Load("LobbyItem/Lobby_Loadmap_Reward3") as GameObject;

		slider.value = 0f;
	}
	
	public void Init()
	{
		// Old markers are destroyed before rebuilding, so repeated Init calls do not stack
		// duplicates.
		foreach(Controller_Popup_Battleboard_Loadmap_Item item in lsRoadReward)
		{
			Destroy(item.gameObject);
		}
		lsRoadReward.Clear();
		
		int curBbId = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;
		int curBT = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt;
		
		BattleBoardGradeInfo battleBoard = ConfigData.theRankGame_RankRules_DataTable.bb_grade_list.Find(delegate(BattleBoardGradeInfo p) { return (p.gradeidx == curBbId); });
		// For an unknown band, the labels and bar are left as they were.
		if(battleBoard == null) return;
		
		List<RoadMapDesc> data_roadmap_list = ConfigData.theRoadMapDataTable.roadmap_list.FindAll(delegate(RoadMapDesc p) { return (p.bbid == curBbId); });
		if(data_roadmap_list == null) return;
		
		int sRank = battleBoard.startBounty;
		int eRank = battleBoard.endBounty;
		// A negative end bounty is replaced by RankPoint_Max before the span is computed.
		if(eRank < 0) eRank = DLL_Common.Constraints.CommonConstraints.RankPoint_Max;
		
		// aRank is the band width used as the divisor below: start 100 and end 200 give 100.
		int aRank = eRank - sRank;
		
		lbMin.text = sRank.ToString();
		// The max label shows one past the end bounty, so an end of 200 shows "201".
		lbMax.text = (eRank+1).ToString();
		
		foreach(RoadMapDesc data in data_roadmap_list)
		{
			GameObject go = ObjectLoader.Instance.MakeGO("LobbyItem/Lobby_Loadmap_Reward3");
			Controller_Popup_Battleboard_Loadmap_Item cc = go.GetComponent<Controller_Popup_Battleboard_Loadmap_Item>();
			cc.SetRoadmapItem(data.idx, curBbId);
			Util.AttachTransform(go, trTaskRoot);
			
			// Row points map linearly onto the width. With start 100, end 200, row points 150 and
			// width 400, the marker goes at x = 200.
			float curp = (float)(data.btpt - sRank) / (float)aRank;
			float cur = rootDist * curp;
			go.transform.localPosition = new Vector3(cur, 0f, 0f);
			
			lsRoadReward.Add(cc);
		}
		
		// The bar uses the same fraction: 175 points in that band give 0.75.
		slider.value = (float)(curBT - sRank) / (float)aRank;
	}
	
	public void UpdateRoadMap()
	{
		foreach(Controller_Popup_Battleboard_Loadmap_Item item in lsRoadReward)
		{
			item.UpdateItem();
		}
	}
}

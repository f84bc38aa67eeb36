/*
 * Shows the roadmap rewards popup for one battle board at a time and lets the player page between
 * boards. Awake wires the buttons and starts on the board id from the player's rank summary, with
 * the page range 1 to the number of boards in the battle board table. Open asks the lobby socket
 * for the roadmap list and draws the current page at once, and each response or reward claim draws
 * it again. SetBattleborad is the single redraw path: it switches the boss portrait, sets the
 * captions and rebuilds the reward grid from the roadmap rows of that board.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Protocol;
using DLL_DataTables;
using DLL_DataTables.BattleBoards;
using DLL_DataTables.Shipyard;
using DLL_DataTables.UserAssets;
using DLL_Common.Protocol.Auth;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;
using DarkTonic.MasterAudio;

public class PageController_Lobby_Popup_Battleboard_Loadmap : PageController
{
		private UtilComponent 	comp;

		private Transform 		trBossRoot;
		private Transform 		trGrid;

		/// <summary>
		/// One-based board index, also used as the board idx when matching table rows.
		/// </summary>
		private int curPage = 1;
		private int maxPage = 1;

		private List<Controller_Popup_Battleboard_Loadmap_Item> lsCtrItem = new List<Controller_Popup_Battleboard_Loadmap_Item>();

		protected override void Awake()
		{
			base.Awake();

			this.comp = base.GetComponentInChildren<UtilComponent>();
			this.comp.InitComponent();

			var ed = new EventDelegate(this, "OnClickClose");
			this.comp.GetButton("Button_close").onClick.Add(ed);
			this.comp.GetButton("Button_Yellow").onClick.Add(ed);

			ed = new EventDelegate(this, "OnClickLeft");
			this.comp.GetButton("Button_Pre").onClick.Add(ed);
			ed = new EventDelegate(this, "OnClickRight");
			this.comp.GetButton("Button_next").onClick.Add(ed);


			// Opens on the board from the player's rank summary, so a player on board 3 starts at
			// page 3.
			this.curPage = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;
			this.maxPage = ConfigData.theBattleBoardDataTable.boardList.Count;

			this.trBossRoot = this.comp.GetGameObject ("Mask_other_captain").transform;
			this.trGrid = this.comp.GetGrid ("Grid_Reward").transform;
		}


		protected override void Open(int _pageCount)
		{
			this.PageCount = _pageCount;

			WebSocketStateLobby.Instance.Request_RoadMap_List ();

			// Draws from local tables right away, before the roadmap list response arrives.
			this.SetBattleborad (this.curPage);
		}


		public override void Close()
		{
			base.Close();
		}

		private void SetPageData(string _result)
		{
		
		}

		public override void PageRefresh(string _name)
		{
		
		}

		#region OnClick Func

		private void OnClickFreeAD()
		{
		}

		private void OnClickClose()
		{
			PageManager.Instance.ClosePage(this.gameObject.name);
		}

		private void OnClickLeft()
		{
			// At page 1 the value drops to 0 and is reset to 1, and the early return skips a
			// redraw of the page already shown.
			curPage--;
			if (curPage < 1) {
				curPage = 1;
				return;
			}

			SetBattleborad (this.curPage);
		}

		private void OnClickRight()
		{
			// Same as OnClickLeft at the top end: going past maxPage restores it and returns
			// without redrawing.
			curPage++;
			if (curPage > maxPage) {
				curPage = maxPage;
				return;
			}

			SetBattleborad (this.curPage);
		}

		#endregion OnClick Func

		private void SetBattleborad(int _index)
		{
			// Hides the portraits first so that only the one for this board stays active.
			for(int i=0;i<this.maxPage && i<trBossRoot.childCount;i++)
			{
				trBossRoot.GetChild (i).gameObject.SetActive (false);
			}
				
			// The clamp changes only this local copy, so the table lookups below use the clamped
			// index while curPage keeps its value.
			if (_index > trBossRoot.childCount)
				_index = trBossRoot.childCount;

			trBossRoot.GetChild(_index - 1).gameObject.SetActive(true);

			BattleBoardDesc data = ConfigData.theBattleBoardDataTable.boardList.Find (p => p.idx == _index);

			// The two-digit format pads the board idx, so idx 3 reads caption_roadmap_t_03.
			this.comp.GetLabel ("Label_Title").text = Util.GetCaption (string.Format ("caption_roadmap_t_{0:00}", data.idx));
			this.comp.GetLabel ("Label_Title01").text = Util.GetCaption (string.Format ("caption_roadmap_t_{0:00}", data.idx));

			// The caption key is offset from the board idx, so idx 3 reads caption_all_121.
			this.comp.GetLabel ("Label_description").text = Util.GetCaption (string.Format ("caption_all_{0}", 118 + data.idx));

			this.lsCtrItem.Clear ();

			// Old reward items are destroyed before new ones are made, so paging does not stack
			// items in the grid.
			this.RemoveGridItem ();

			var itemDesc = ConfigData.theRoadMapDataTable.roadmap_list.FindAll (p => p.bbid == _index);
			foreach (var v in itemDesc) {
			
				GameObject obj = ObjectLoader.Instance.MakeGO ("LobbyItem/Popup_Battleboard_Loadmap_Item");
				Util.AttachTransform (obj, trGrid);
				Controller_Popup_Battleboard_Loadmap_Item  ctr = obj.GetComponent<Controller_Popup_Battleboard_Loadmap_Item> ();
				ctr.SetRoadmapItem (v.idx, _index);

				this.lsCtrItem.Add (ctr);

			}

			this.comp.GetGrid ("Grid_Reward").Reposition ();
		}

		private void RemoveGridItem()
		{
			int cnt = this.trGrid.childCount;

			if(cnt > 0)
			{
				// Goes from the last child to the first, because detaching a child shifts the
				// indices of the children after it.
				for (int i = cnt; i > 0; i--) {
					Transform obj = this.trGrid.GetChild (i - 1);
					// Destroy only takes effect at the end of the frame, so the child is detached
					// first to keep the Reposition below from laying it out.
					obj.parent = null;

					GameObject.Destroy (obj.gameObject);
				}
			}
		}

		private void Handle_Response_RoadMap_List( Response_RoadMap_List _res )
		{
			if (MonoSingleton<MyUserData>.instance.srvRoadmap != null)
				MonoSingleton<MyUserData>.instance.srvRoadmap.Clear ();

			MonoSingleton<MyUserData>.instance.srvRoadmap = null;
			// Replaces the stored roadmap list with the server's list, then redraws the current
			// page.
			MonoSingleton<MyUserData>.instance.srvRoadmap = _res.roadmap_list;

			this.SetBattleborad (this.curPage);
		}

		private void Handle_Response_RoadMap_TakeReward( Response_RoadMap_TakeReward _res )
		{
			this.SetBattleborad (this.curPage);

			// Passes the reward response to the gacha popup; if that page has no SetPageData
			// receiver, nothing is reported.
			PageManager.Instance.GetPageGameObject ("Popup_Gacha").SendMessage ("SetPageData", _res, SendMessageOptions.DontRequireReceiver);

			LobbyGUIManager.Instance.roadmap.UpdateRoadMap ();
		}


}

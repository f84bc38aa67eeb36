/*
 * Shows a battle board upgrade popup: the new board's boss portrait and captions, and one card for
 * each captain, ship and crew entry tied to that board. Open reads the pending board id from the
 * user data only while cur_bbid is still 0, then clears the pending value. SetDisplay builds the
 * view from the board tables.
 */
using UnityEngine;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Protocol;
using DLL_DataTables;
using DLL_DataTables.Shipyard;
using DLL_DataTables.UserAssets;
using DLL_Common.Protocol.Auth;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;
using DarkTonic.MasterAudio;

public class PageController_Lobby_Popup_Battleboard_Up : PageController
{
		/// <summary>
		/// Zero means no board is shown yet; once set, later Opens on this instance keep it and do
		/// not rebuild the cards.
		/// </summary>
		int cur_bbid;

		private UIGrid grid_char;
		private GameObject pre_card;
		private Transform trBossRoot;
		
		private UILabel lbBossTalk;
		private UILabel lbBattleBoard;

		protected override void Awake()
		{
			base.Awake();

			cur_bbid = 0;
			EventDelegate ed = new EventDelegate( this, "OnClickClose" );
			Util.FindChildRecursive(gameObject, "Button_Yellow").GetComponent<UIButton>().onClick.Add( ed );


			grid_char = Util.FindChildRecursive(gameObject, "Grid_Popup_Congratuation_LeagueEnd_Card").GetComponent<UIGrid>();
			grid_char.repositionNow = true;

			// A single prefab serves captain, ship and crew cards; each copy is set up through the
			// matching InitCard overload.
			pre_card = Resources.Load("LobbyItem/Popup_Congratuation_LeagueEnd_Card") as GameObject;

			trBossRoot = Util.FindChildRecursive (gameObject, "Mask_other_captain").transform;

			lbBossTalk = Util.FindChildRecursive (gameObject, "Label_description").GetComponent<UILabel> ();
			lbBattleBoard = Util.FindChildRecursive (gameObject, "Label_BoardName").GetComponent<UILabel> ();
		}

		protected override void Open(int _pageCount)
		{
			this.PageCount = _pageCount;

			if( cur_bbid == 0 )
			{
				cur_bbid = MonoSingleton<MyUserData>.instance.bbupgrade;
				// Clears the pending upgrade so the same board is not picked up again.
				MonoSingleton<MyUserData>.instance.bbupgrade = 0;

				SetDisplay();
			}
		}

		private void SetDisplay()
		{
			for( int i = 0; i < trBossRoot.childCount; ++i )
			{
				trBossRoot.GetChild (i).gameObject.SetActive (false);
			}

			// The board id is one-based, so board 1 uses the first portrait child.
			trBossRoot.GetChild(cur_bbid - 1).gameObject.SetActive(true);

			lbBossTalk.text = Util.GetCaption (string.Format ("caption_all_{0}", 118 + cur_bbid));
			// The two-digit format pads the id, so board 2 reads bb_n2_02.
			lbBattleBoard.text = Util.GetCaption (string.Format ("bb_n2_{0:00}", cur_bbid));

			List<CaptainCardDesc> caps = ConfigData.theCaptainCardDataTable.card_list.FindAll (p => p.bb_id == cur_bbid);

			// FindAll gives an empty list when no card matches, which adds no cards to the grid.
			if (caps != null)
			{
				foreach( CaptainCardDesc cap in caps )
				{
					GameObject card = GameObject.Instantiate (pre_card);
					Util.AttachTransform (card, grid_char.transform);
					card.GetComponent<Controller_Popup_Congratuation_LeagueEnd_Card> ().InitCard (cap);
				}
			}

			List<ShipCardDesc> ships = ConfigData.theShipCardDataTable.card_list.FindAll (p => p.bb_id == cur_bbid);

			if (ships != null)
			{
				foreach( ShipCardDesc ship in ships )
				{
					GameObject card = GameObject.Instantiate (pre_card);
					Util.AttachTransform (card, grid_char.transform);
					card.GetComponent<Controller_Popup_Congratuation_LeagueEnd_Card> ().InitCard (ship);
				}
			}

			List<CrewCardDesc> crews = ConfigData.theCrewCardDataTable.card_list.FindAll (p => p.bb_id == cur_bbid);

			if (crews != null)
			{
				foreach( CrewCardDesc crew in crews )
				{
					GameObject card = GameObject.Instantiate (pre_card);
					Util.AttachTransform (card, grid_char.transform);
					card.GetComponent<Controller_Popup_Congratuation_LeagueEnd_Card> ().InitCard (crew);
				}
			}

			// All three card kinds share one grid, captains first, then ships, then crew, laid out
			// together here.
			grid_char.Reposition ();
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

		private void OnClickClose()
		{
			PageManager.Instance.ClosePage(this.gameObject.name);
		}

		#endregion OnClick Func
}

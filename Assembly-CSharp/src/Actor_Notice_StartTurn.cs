/*
 * Begins a turn. It closes the tutorial popup if the notice has tutorial data, unlocks the buttons
 * and plays the sub-notices. It then switches the socket state to my turn or the other's turn by
 * ownerUID; on my turn it also sets the roll timeout and readies the dice and preview. Any
 * tutorial data is matched to a popup-table row that picks which control to focus, and completion
 * is reported in every case.
 */
using DLL_Common.Protocol.GameRoom;
using UnityEngine;
using DLL_DataTables.Tutorial;
using DLL_Common;

public class Actor_Notice_StartTurn : Actor
{
	private Notice_StartTurn notice;

	public override void SetNotice<T>(T _notice)
	{
		notice = _notice as Notice_StartTurn;
		PlayActor();
	}

	protected override void PlayActor()
	{
		if (notice.tuto != null)
		{
			PageManager.Instance.ClosePage("Popup_Tutorial");
		}

		GameGUIManager.Instance.UnLockButtons();

		GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNotification);
	}

	void CompleteSubNotification()
	{
		if (notice.ownerUID == MyUserData.instance.srvData.accPrimeIf.uid)
		{
			GameGUIManager.Instance.SetRollTimeout(notice.timeout);
			WebSocketGameStateReady.Instance.ChangeState(WebSocketGameStateTurnMy.Instance);

			GameGUIManager.Instance.AllButtonCancle();

			InGameManager.Instance.ReadyDiceMy();
			InGameManager.Instance.SetDicePreviewMy();
		}
		else
		{
			WebSocketGameStateReady.Instance.ChangeState(WebSocketGameStateTurnOther.Instance);

			GameGUIManager.Instance.AllButtonCancle();
		}

		if (notice.tuto != null)
		{
			// A row must match the tutorial step, instep and popup step. With no match, the three
			// values and an error are logged, but the turn still completes.
			TutorialPopUp uiPopUpData = ConfigData.theTutoTable.popup_list.Find(p => p.tuto_step == notice.tuto.tuto_step && p.instep == notice.tuto.instep && p.popup_step == notice.tuto.popup_step);
			if (uiPopUpData == null)
			{
				Debug.LogWarning(notice.tuto.tuto_step);
				Debug.LogWarning(notice.tuto.instep);
				Debug.LogWarning(notice.tuto.popup_step);
				Debug.LogError("팝업에는 데이터가 없으나 데이터가 왔습니다.");
			}
			else
			{
				// Focus is set only when a tutorial UI exists; focus names other than "Roll" and
				// "Skill" focus nothing.
				if (null != GameGUIManager.Instance.tutorial)
				{
					if (uiPopUpData.focus_gameobject == "Roll")
					{
						GameGUIManager.Instance.tutorial.SetTutorialOn(GameGUIManager.Instance.roll.btRoll.gameObject, Util.FindChildRecursive(GameGUIManager.Instance.roll.btRoll.gameObject, "Sprite_Roll_Bg"));
					}

					if (uiPopUpData.focus_gameobject == "Skill")
					{
						// The offset is half the character sprite's height, so a height of 120
						// gives y = 60 on the third skill button.
						float height = Util.FindChildRecursive(GameGUIManager.Instance.buttonManager.bcs[2].gameObject, "Sprite_Character").GetComponent<UISprite>().height / 2.0f;
						GameGUIManager.Instance.tutorial.SetTutorialOn(GameGUIManager.Instance.buttonManager.bcs[2].gameObject, new Vector3(0.0f, height, 0.0f));
					}
				}
			}
		}

		CompleteNotification(notice.bNeedAck, notice.nSeq);
	}
}

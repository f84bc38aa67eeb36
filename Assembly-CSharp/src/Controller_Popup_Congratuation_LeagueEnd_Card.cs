/*
 * Shows a card on the season-end popup. It sets the card art from the card type's atlas and picks
 * the frame sprite from the grade. Captain and ship cards share atlas_cap, while crew cards use
 * atlas_crew.
 */
using UnityEngine;
using DLL_Common;
using DLL_DataTables.UserAssets;
using DLL_DataTables;
public class Controller_Popup_Congratuation_LeagueEnd_Card : MonoBehaviour
{
	UISprite spChar;
	UISprite spFrame1;

	Color fame_color;

	void Awake()
	{
		spChar = Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>();
		spFrame1 = Util.FindChildRecursive(gameObject, "Sprite_Frame").GetComponent<UISprite>();
	}

	public void InitCard(CaptainCardDesc _card)
	{
		spChar.atlas = LobbyGUIManager.Instance.atlas_cap;
		spChar.spriteName = _card.icon;

		// Grades 1 to 3, and any value outside 1 to 4, keep the base frame. Only grade 4 switches
		// to the 4star frame.
		string frame = "Frame_Character00";
		string frame2 = "Frame_Character01";

		Color grade = ConfigData.Color_Grade1;

		switch (_card.grade)
		{
			case 1:
				grade = ConfigData.Color_Grade1;
				break;
			case 2:
				grade = ConfigData.Color_Grade2;
				break;
			case 3:
				grade = ConfigData.Color_Grade3;
				break;
			case 4:
				grade = ConfigData.Color_Grade4;	// 4성
				frame = "Frame_Character00_4star";
				frame2 = "Frame_Character01_4star";
				break;
		}

		// Of the values chosen above, only frame is applied to a sprite.
		spFrame1.spriteName = frame;
	}

	public void InitCard(ShipCardDesc _card)
	{
		spChar.atlas = LobbyGUIManager.Instance.atlas_cap;
		spChar.spriteName = _card.icon;

		string frame = "Frame_Character00";
		string frame2 = "Frame_Character01";

		Color grade = ConfigData.Color_Grade1;

		switch (_card.grade)
		{
			case 1:
				grade = ConfigData.Color_Grade1;
				break;
			case 2:
				grade = ConfigData.Color_Grade2;
				break;
			case 3:
				grade = ConfigData.Color_Grade3;
				break;
			case 4:
				grade = ConfigData.Color_Grade4;	// 4성
				frame = "Frame_Character00_4star";
				frame2 = "Frame_Character01_4star";
				break;
		}

		spFrame1.spriteName = frame;
	}

	public void InitCard(CrewCardDesc _card)
	{
		spChar.atlas = LobbyGUIManager.Instance.atlas_crew;
		spChar.spriteName = _card.icon;

		string frame = "Frame_Character00";
		string frame2 = "Frame_Character01";

		Color grade = ConfigData.Color_Grade1;

		switch (_card.grade)
		{
			case 1:
				grade = ConfigData.Color_Grade1;
				break;
			case 2:
				grade = ConfigData.Color_Grade2;
				break;
			case 3:
				grade = ConfigData.Color_Grade3;
				break;
			case 4:
				grade = ConfigData.Color_Grade4;	// 4성
				frame = "Frame_Character00_4star";
				frame2 = "Frame_Character01_4star";
				break;
		}

		spFrame1.spriteName = frame;
	}
}

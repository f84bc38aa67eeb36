/*
 * Turns a list card into an owned card and fills a deck slot with its card. Both paths set hp and
 * then call SetOwned, which lights the portrait in full colour and shows the hp, level and skill
 * icon. SetOwned reads the shared index, hp and level fields, so hp must be set before it runs.
 */
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using UnityEngine;

/// <summary>
/// CardController 의 가진 카드 쪽: 목록 카드를 가진 카드로 바꾸고, 덱 칸을 그 칸의 카드로 채운다.
/// </summary>
public partial class CardController
{
	public void SetMyCard(CardItem _card)
	{
		sid = _card.SID;
		level = _card.Lv;
		hp = Util.GetCardHPGOLD_ID(index);
		isMyCard = true;
		SetOwned(index);

		int max = Util.GetCardMaxCount_ID(index);
		Util.FindChildRecursive(gameObject, "NotFound").SetActive(false);
		Util.FindChildRecursive(gameObject, "Progress Bar").SetActive(true);
		// The bar fills by owned count over the count needed for the next level, e.g. 3 of 10
		// gives 0.3. When max is 0 or less, the bar is full and the label repeats the count, e.g.
		// "7/7".
		Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UISlider>().value = max > 0 ? (float)_card.Cnt / max : 1f;
		Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>().text = string.Format("{0}/{1}", _card.Cnt, max > 0 ? max : _card.Cnt);
		// Only a negative max gets true here; a max of exactly 0 shows the full bar without it.
		SetMaxProgress(max < 0);
	}

	void SetMyDeckCaptain(long _sid)
	{
		SetMyDeckCard(RewardType.Reward_ITM_CaptainCard, _sid);
	}

	void SetMyDeckShip(long _sid)
	{
		SetMyDeckCard(RewardType.Reward_ITM_ShipCard, _sid);
	}

	void SetMyDeckCrew(long _sid)
	{
		SetMyDeckCard(RewardType.Reward_ITM_CrewCard, _sid);
	}

	private void SetMyDeckCard(RewardType _type, long _sid)
	{
		// Deck slots look hp up by card type and sid, while SetMyCard looks it up by index.
		hp = Util.GetCardHPGOLD_SID(_type, _sid);
		SetOwned(index);
	}

	private void SetOwned(int _id)
	{
		UISprite character = Util.FindChildRecursive(gameObject, "Sprite_Character").GetComponent<UISprite>();
		character.spriteName = Util.GetCardIcon_ID(_id);
		character.GrayScale(false);
		character.color = Color.white;

		Util.FindChildRecursive(gameObject, "Skill_Icon").SetActive(true);
		Util.FindChildRecursive(gameObject, "Label_HP").SetActive(true);
		Util.FindChildRecursive(gameObject, "Sprite_HP").SetActive(true);
		Util.FindChildRecursive(gameObject, "Label_HP").GetComponent<UILabel>().text = hp.ToString();
		Util.FindChildRecursive(gameObject, "Label_LvNum").SetActive(true);
		Util.FindChildRecursive(gameObject, "Label_LvNum").GetComponent<UILabel>().text = level.ToString();
		SetIconSkill(_id);
	}
}

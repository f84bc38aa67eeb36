/*
 * Shows a crew card's skill cut-in for either side. SetPageData(int) looks up the card by cidx,
 * gives both sides the same portrait and skill name, tints four background sprites by grade, and
 * moves each portrait under a per-card anchor. It also stores grade, which PlaySkillCharacter_Me
 * or PlaySkillCharacter_Other later read to pick the effect sound, so SetPageData should run
 * first. Open rewinds to the idle clip, and OnCompleteAnimPage closes the page when either skill
 * clip ends.
 */
using UnityEngine;
using DLL_DataTables.UserAssets;

public class PageController_Ingame_Character_Skill : PageController {

	// GameObjects.
	private Animator anim;
	private UITexture txChar;
	private UILabel lbLevel;
	private UILabel lbSkillName;

	private UITexture txChar_Other;
	private UILabel lbLevel_Other;
	private UILabel lbSkillName_Other;

	private Transform trDummyMe;
	private Transform trDummyOther;

	private UISprite spBG1Me;
	private UISprite spBG2Me;
	private UISprite spBG1Other;
	private UISprite spBG2Other;

	// Variables.
	private int grade;

	protected override void Awake() {
		base.Awake();

		anim = GetComponentInChildren<Animator>();
		txChar = Util.FindChildRecursive(gameObject, "UITexture_me").GetComponent<UITexture>();
		lbLevel = Util.FindChildRecursive(gameObject, "Label_Skill_Lv_me").GetComponent<UILabel>();
		lbSkillName = Util.FindChildRecursive(gameObject, "Label_SkillName_me").GetComponent<UILabel>();

		txChar_Other = Util.FindChildRecursive(gameObject, "UITexture_other").GetComponent<UITexture>();
		lbLevel_Other = Util.FindChildRecursive(gameObject, "Label_Skill_Lv_other").GetComponent<UILabel>();
		lbSkillName_Other = Util.FindChildRecursive(gameObject, "Label_SkillName_other").GetComponent<UILabel>();

		trDummyMe = Util.FindChildRecursive(gameObject, "Character_Skill_Dummy_me").transform;
		trDummyOther = Util.FindChildRecursive(gameObject, "Character_Skill_Dummy_other").transform;

        // The background sprites are found inside each side's subtree, so identically named
        // children elsewhere in the page cannot be picked up by mistake.
        spBG1Me = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Ingame_Character_Skill_me"), "Sprite_Character").GetComponent<UISprite>();
        spBG2Me = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Ingame_Character_Skill_me"), "Sprite_Character (1)").GetComponent<UISprite>();

        spBG1Other = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Ingame_Character_Skill_other"), "Texture_Character").GetComponent<UISprite>();
        spBG2Other = Util.FindChildRecursive(Util.FindChildRecursive(gameObject, "Ingame_Character_Skill_other"), "Texture_Character (1)").GetComponent<UISprite>();
    }

	protected override void Open(int _pageCount) {
		PageCount = _pageCount;

		anim.Play("ingame_skill_idle", 0, 0.0f);
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public override void Close() {
		base.Close();
	}

	private void SetPageData(string _result) {
	}

	private void SetPageData(int _cidx) {
		// 크루 카드 정보 서칭.
		CrewCardDesc mCrewCardDesc = ConfigData.theCrewCardDataTable.card_list.Find(p => p.cidx == _cidx);

		// 정보 세팅.
		string skillString = Util.GetCaption(mCrewCardDesc.c_skill_name);
		// Both sides get the same portrait and skill name; only the level labels differ, and they
		// are set later by the per-side play methods.
		Texture mTexture = ObjectLoader.Instance.Load("portrait", mCrewCardDesc.portrait) as Texture;

		txChar.mainTexture = mTexture;
		lbSkillName.text = skillString;

		txChar_Other.mainTexture = mTexture;
		lbSkillName_Other.text = skillString;

		grade = mCrewCardDesc.grade;
		Color mColor = Color.white;

		// Each channel is divided by 255 to turn 0–255 values into Unity's 0–1 range. For example,
		// grade 2 gives (0, about 0.988, 1). Any grade outside 1–4 stays white.
		switch(grade) {
			case 1:
				mColor = new Color(255.0f / 255.0f, 236.0f / 255.0f, 198.0f / 255.0f);
				break;
			case 2:
				mColor = new Color(0.0f / 255.0f, 252.0f / 255.0f, 255.0f / 255.0f);
				break;
			case 3:
				mColor = new Color(255.0f / 255.0f, 0.0f / 255.0f, 246.0f / 255.0f);
				break;
			case 4:
				mColor = new Color(255.0f / 255.0f, 234.0f / 255.0f, 0.0f / 255.0f);
				break;
			default:
				mColor = Color.white;
				break;
		}

		spBG1Me.color = mColor;
		spBG2Me.color = mColor;
		spBG1Other.color = mColor;
		spBG2Other.color = mColor;

		// The card can have its own anchor named "me_" plus its cidx, for example "me_1005" for
		// cidx 1005. If that anchor is absent, the portrait goes under the dummy root itself.
		Transform mTrFind = Util.FindChildRecursive(trDummyMe, string.Format("me_{0}", _cidx));
		if(mTrFind == null) {
			mTrFind = trDummyMe;
		}
		Util.AttachTransform(txChar.gameObject, mTrFind);

		mTrFind = Util.FindChildRecursive(trDummyOther, string.Format("other_{0}", _cidx));
		if(mTrFind == null) {
			mTrFind = trDummyOther;
		}
		Util.AttachTransform(txChar_Other.gameObject, mTrFind);
	}

	private void PlaySkillCharacter_Me(int _level) {
		lbLevel.text = "Lv." + _level.ToString();
		anim.Play("ingame_skill_me", 0, 0.0f);

		// grade keeps its last SetPageData value and is 0 before any call. Grade 1 and any
		// unmatched grade both play "EF_111".
		switch(grade) {
			case 1:
				SoundManager.Instance.PlayEffect_ID("EF_111", false);
				break;

			case 2:
				SoundManager.Instance.PlayEffect_ID("EF_112", false);
				break;

			case 3:
				SoundManager.Instance.PlayEffect_ID("EF_113", false);
				break;

			case 4:
				SoundManager.Instance.PlayEffect_ID("EF_114", false);
				break;

			default:
				SoundManager.Instance.PlayEffect_ID("EF_111", false);
				break;
		}
	}

	private void PlaySkillCharacter_Other(int _level) {
		// Same as the local-player method, but it writes the other side's level label and plays
		// "ingame_skill_other".
		lbLevel_Other.text = "Lv." + _level.ToString();
		anim.Play("ingame_skill_other", 0, 0.0f);

		switch(grade) {
			case 1:
				SoundManager.Instance.PlayEffect_ID("EF_111", false);
				break;

			case 2:
				SoundManager.Instance.PlayEffect_ID("EF_112", false);
				break;

			case 3:
				SoundManager.Instance.PlayEffect_ID("EF_113", false);
				break;

			case 4:
				SoundManager.Instance.PlayEffect_ID("EF_114", false);
				break;

			default:
				SoundManager.Instance.PlayEffect_ID("EF_111", false);
				break;
		}
	}

	public override void PageRefresh(string _name) {

	}

	private void OnCompleteAnimPage(string _name) {
		// Only the two skill clip names act, and any other name is ignored. The other side's clip
		// also removes the crew deck before the page closes.
		if(_name.Equals("ingame_skill_me")) {
			PageManager.Instance.ClosePage(gameObject.name);
		}

		if(_name.Equals("ingame_skill_other")) {
			GameGUIManager.Instance.RemoveCrewDeck();
			PageManager.Instance.ClosePage(gameObject.name);
		}
    }
}

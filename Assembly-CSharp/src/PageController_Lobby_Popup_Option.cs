/*
 * Keeps the two toggles in step with the stored settings. Open reads both keys, counting a missing
 * key as on, and each click flips its key through Switch. Only the BGM click changes sound at
 * once, by turning main music on or off; the SFX click only stores the new value.
 */
using UnityEngine;

// 옵션 팝업: 배경음(BGM), 효과음(SFX) 켜기/끄기. PlayerPrefs 에 1(켬)/0(끔)으로 둔다.
public class PageController_Lobby_Popup_Option : PageController
{
	UIToggle tgBGM;
	UIToggle tgSFX;

	protected override void Awake()
	{
		base.Awake();

		tgBGM = Util.FindChildRecursive(gameObject, "Toggle_BGM").GetComponent<UIToggle>();
		tgSFX = Util.FindChildRecursive(gameObject, "Toggle_SFX").GetComponent<UIToggle>();
		tgBGM.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickBGM"));
		tgSFX.GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickSFX"));
		Util.FindChildRecursive(gameObject, "Button_Close").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickClose"));
	}

	protected override void Open(int _pageCount)
	{
		PageCount = _pageCount;
		tgBGM.Set(PlayerPrefs.GetInt("BGM", 1) > 0, false);
		tgSFX.Set(PlayerPrefs.GetInt("SFX", 1) > 0, false);
	}

	// 설정을 뒤집어 저장하고 토글에 보인다. 새 값을 돌려준다.
	int Switch(string _key, UIToggle _toggle)
	{
		// A missing key counts as 1, so the first click stores 0.
		int value = PlayerPrefs.GetInt(_key, 1) > 0 ? 0 : 1;
		PlayerPrefs.SetInt(_key, value);
		_toggle.Set(value > 0, false);
		return value;
	}

	void OnClickBGM()
	{
		if (Switch("BGM", tgBGM) > 0)
			SoundManager.Instance.MainBGMOn();
		else
			SoundManager.Instance.MainBGMOff();
	}

	void OnClickSFX()
	{
		Switch("SFX", tgSFX);
	}

	void OnClickClose()
	{
		PageManager.Instance.ClosePage(gameObject.name);
	}
}

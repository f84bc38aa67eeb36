/*
 * Drives an ad reward button. SetTimer stores the ad type, the views left and the cooldown, then
 * restarts a one-second countdown that updates whichever labels and progress bar Init found. A
 * click only shows an ad once the count is above 0 and the cooldown has reached 0. A successful ad
 * sends the reward request for the stored type. Handle_Response_ViewAd_Take then reloads the timer
 * from the server's list for that type.
 */
using System.Collections;
using UnityEngine;
using DLL_Common.UserAssets;

// 광고 보상 버튼: 다음 광고까지 남은 시간을 세고, 누르면 광고를 본 뒤 보상을 요청한다.
public class Timer_Slider : MonoBehaviour
{
	private UILabel lbTime;
	private UILabel lbCount;
	private UIProgressBar progress;

	private ViewAdType type;
	private int remaincnt;
	private long remainsec;
	private long maxsec;

	// 빈 이름은 쓰지 않는 표시. _onClick 은 이 버튼이 부를 메서드
	public void Init(string _lbTime, string _onClick, string _progress, string _lbCount)
	{
		if (!string.IsNullOrEmpty(_lbTime))
			lbTime = Util.FindChildRecursive(gameObject, _lbTime).GetComponent<UILabel>();
		if (!string.IsNullOrEmpty(_progress))
			progress = Util.FindChildRecursive(gameObject, _progress).GetComponent<UIProgressBar>();
		if (!string.IsNullOrEmpty(_lbCount))
			lbCount = Util.FindChildRecursive(gameObject, _lbCount).GetComponent<UILabel>();

		// Uses NGUI to bind the click to the method named by _onClick on this component, e.g.
		// OnClick_FreeGemAD or OnClick_FreeChest.
		GetComponent<UIButton>().onClick.Add(new EventDelegate(this, _onClick));
	}

	public void SetTimer(ViewAdType _type, int _remaincnt, long _remainsec, long _maxsec, float _timesec)
	{
		type = _type;
		remaincnt = _remaincnt;
		remainsec = _remainsec;
		maxsec = _maxsec;

		// Stops by name because the coroutine is started by name, so a repeat call replaces the
		// running countdown.
		StopCoroutine("CountDown");
		StartCoroutine("CountDown");
	}

	public void Handle_Response_ViewAd_Take(ViewAdType _type)
	{
		ViewAdInfo info = MyUserData.instance.srvData.viewad_list.Find(p => p.type == _type);
		if (info != null)
			SetTimer(info.type, info.remaincnt, info.remainsec, info.maxsec, info.timesec);
	}

	IEnumerator CountDown()
	{
		while (true)
		{
			if (lbTime != null)
				lbTime.text = Util.GetStringTimerUnit_Day(remainsec);
			if (lbCount != null)
				lbCount.text = remaincnt.ToString();
			if (progress != null)
				progress.value = maxsec > 0 ? 1f - (float)remainsec / maxsec : 1f;

			if (remainsec <= 0)
				yield break;
			yield return Util.GetWaitForSeconds(1f);
			remainsec--;
		}
	}

	void OnClick_FreeGemAD()
	{
		ShowAD();
	}

	void OnClick_FreeChest()
	{
		ShowAD();
	}

	void ShowAD()
	{
		// Blocks the ad while no views are left or the cooldown is still running.
		if (remaincnt < 1 || remainsec > 0)
			return;

		PageManager.Instance.OpenPage("Loading_AD", string.Empty);
		ADManager.instance.Show(OnCompleteAD, true);
	}

	void OnCompleteAD(bool _value)
	{
		// The loading page closes whether or not the ad finished. The reward is requested only
		// when it did.
		PageManager.Instance.ClosePage("Loading_AD");

		if (_value)
			WebSocketStateLobby.Instance.Request_ViewAd_Take(type);
	}
}

using System.Collections;
using UnityEngine;

// 무료 상자 남은 시간: 1초마다 줄이며 이 오브젝트의 UILabel 에 보인다.
public class Timer : MonoBehaviour
{
	public long remain;

	public void SetFreeBoxTimer(long _sec)
	{
		remain = _sec;
		StopCoroutine("CountDown");
		StartCoroutine("CountDown");
	}

	IEnumerator CountDown()
	{
		UILabel label = GetComponent<UILabel>();
		while (true)
		{
			label.text = Util.GetStringTimerUnit_Day(remain);
			if (remain <= 0)
				yield break;
			yield return Util.GetWaitForSeconds(1f);
			remain--;
		}
	}
}

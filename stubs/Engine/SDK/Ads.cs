// Stands in for the rewarded-video ad SDK: no ad network here, so an ad "plays" at once and is reported as watched to its end.
using System;
using UnityEngine;

public static class AdSDK
{
	public static void Init(Action onReady)
	{
		Debug.Log("AdSDK.Init");
		onReady();
	}

	public static void Show(bool rewarded, Action<bool> onFinished)
	{
		Debug.Log("AdSDK.Show rewarded=" + rewarded);
		onFinished(true);
	}
}

// Stands in for the Naver Cafe community SDK: opening the cafe home is only logged.
using UnityEngine;

public static class NaverCafeSDK
{
	public static void StartHome() { Debug.Log("NaverCafeSDK.StartHome"); }
}

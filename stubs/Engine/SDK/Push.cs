// Stands in for the push-notification SDK: there is no push service here, so no device token ever arrives.
using System;
using UnityEngine;

public static class PushSDK
{
	public static void Register(Action<string> onToken) { Debug.Log("PushSDK.Register"); }
}

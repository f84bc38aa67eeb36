// Stands in for the push-notification SDK: there is no push service here, so no device token ever arrives; local notifications are only logged.
using System;
using UnityEngine;

public static class PushSDK
{
	public static void Register(Action<string> onToken) { Debug.Log("PushSDK.Register"); }

	public static void CancelAllLocal() { Debug.Log("PushSDK.CancelAllLocal"); }

	public static void ScheduleLocal(string title, string message, int afterSec) { Debug.Log(string.Format("PushSDK.ScheduleLocal +{0}s {1}: {2}", afterSec, title, message)); }
}

// Stands in for the analytics/crash SDKs (Fabric Crashlytics and Answers, AppsFlyer, Facebook app events): events are written to the log.
using UnityEngine;

public static class AnalyticsSDK
{
	public static void Start(string sdk) { Debug.Log("Analytics start: " + sdk); }

	public static void SetKeyValue(string key, string value) { Debug.Log("Analytics key " + key + " = " + value); }

	public static void LogCustom(string eventName) { Debug.Log("Analytics event: " + eventName); }
}

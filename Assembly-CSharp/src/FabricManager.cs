// Fabric(Crashlytics 키, Answers 이벤트)
public class FabricManager : MonoSingleton<FabricManager>
{
	/// <summary>
	/// The value is stored as its ToString text, so a null value throws.
	/// </summary>
	public void SetAttributes(string _key, object _value)
	{
		AnalyticsSDK.SetKeyValue(_key, _value.ToString());
	}

	public void FabricAnswerCustomLog(string _event)
	{
		AnalyticsSDK.LogCustom(_event);
	}
}

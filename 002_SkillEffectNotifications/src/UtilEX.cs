using Newtonsoft.Json;

public static class UtilEX
{
	// JSON 으로 깊은 복사
	public static T Clone<T>(T _src)
	{
		return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(_src));
	}
}

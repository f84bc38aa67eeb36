/*
 * Deep-copies an object through a Json.NET round trip, so only what Json.NET serializes is kept.
 */
using Newtonsoft.Json;

public static class UtilEX
{
	public static T Clone<T>(T _src)
	{
		return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(_src));
	}
}

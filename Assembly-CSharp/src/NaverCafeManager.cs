// 네이버 카페(커뮤니티)
public class NaverCafeManager : MonoSingleton<NaverCafeManager>
{
	/// <summary>
	/// Opens the community home page through the SDK.
	/// </summary>
	public void ExecuteHome()
	{
		NaverCafeSDK.StartHome();
	}
}

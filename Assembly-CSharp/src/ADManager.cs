// 보상형 광고
public class ADManager : MonoSingleton<ADManager>
{
	public void Init(DeleGenericNoParam _dele)
	{
		AdSDK.Init(() =>
		{
			if (_dele != null)
				_dele();
		});
	}

	// _dele: 끝까지 봤으면 true
	public void Show(DeleGenericOneParam<bool> _dele, bool _reward)
	{
		AdSDK.Show(_reward, result => _dele(result));
	}
}

using DG.Tweening;
using UnityEngine;

/// <summary>
/// 패스 공: 캡틴에게 날아가 닿으면 패스 카드를 켜고 체력을 깎은 뒤 사라진다.
/// </summary>
public class PassBallController : MonoBehaviour
{
	public void Set_Target(Transform _target, bool _me, int _count, int _hp, int _dmg, DeleGenericNoParam _dele)
	{
		transform.DOLocalMove(_target.position, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
		{
			if (_me)
			{
				GameGUIManager.Instance.ShowPassCard_Me(_count);
				InGameManager.Instance.SetHealthMeDown(_hp, _dmg);
				GameGUIManager.Instance.CaptainHit_Me();
			}
			else
			{
				GameGUIManager.Instance.ShowPassCard_Other(_count);
				InGameManager.Instance.SetHealthYouDown(_hp, _dmg);
				GameGUIManager.Instance.CaptainHit_You();
			}
			Destroy(gameObject);
			_dele();
		});
	}
}

using UnityEngine;

/// <summary>
/// 파티클은 UI 루트의 배율을 따르지 않으므로, 화면 비율이 기준(16:9)보다 좁으면 그만큼 줄인다.
/// </summary>
public class SetResolution_Particle : MonoBehaviour
{
	public void SetResolutionParticle()
	{
		float scale = UICamera.mainCamera.aspect / (16f / 9f);
		transform.localScale = Vector3.one * (scale < 1f ? scale : 1f);
	}
}

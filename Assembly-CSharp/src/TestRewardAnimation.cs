using System.Collections;
using UnityEngine;

// 보상 아이콘이 target 까지 날아간 뒤 deleFinish 를 부르고 사라진다. 켜질 때(OnEnable) 출발한다.
public class TestRewardAnimation : MonoBehaviour
{
	public Transform target;
	public DeleGenericNoParam deleFinish;

	private const float FLY_TIME = 0.5f;

	void OnEnable()
	{
		if (target != null)
			StartCoroutine(Fly());
	}

	IEnumerator Fly()
	{
		Vector3 from = transform.position;
		for (float t = 0f; t < FLY_TIME; t += Time.deltaTime)
		{
			transform.position = from + (target.position - from) * (t / FLY_TIME);
			yield return null;
		}
		transform.position = target.position;

		if (deleFinish != null)
			deleFinish();
		Destroy(gameObject);
	}
}

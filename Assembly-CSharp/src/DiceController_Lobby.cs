using UnityEngine;

/// <summary>
/// 로비(상세, 뽑기)의 주사위 미리보기: 주사위 모델과 꼬리, 바닥의 옵션 이펙트를 바꿔 단다.
/// </summary>
public class DiceController_Lobby : MonoBehaviour
{
	private GameObject goModel;
	private GameObject goTail;
	private GameObject goGround;

	// _mesh 는 모델 프리팹, _material/_texture 는 그 모델의 것, _tail 은 꼬리 이펙트
	public void SetDice(string _mesh, string _material, string _texture, string _tail, bool _skip)
	{
		Unload(goModel);
		Unload(goTail);
		goModel = Attach(_mesh);
		goTail = Attach(_tail);
		GetComponentInChildren<Animator>().Play("dice_preview_appear", 0, _skip ? 1f : 0f);
	}

	public void SetEffect_Option(string _effect)
	{
		RemoveGround();
		goGround = Attach(_effect);
	}

	public void RemoveGround()
	{
		Unload(goGround);
		goGround = null;
	}

	private GameObject Attach(string _name)
	{
		GameObject go = ObjectLoader.Instance.MakeGO(_name);
		if (go != null)
			Util.AttachTransform(go, transform);
		return go;
	}

	private void Unload(GameObject _go)
	{
		if (_go != null)
			ObjectLoader.Instance.Unload(_go);
	}
}

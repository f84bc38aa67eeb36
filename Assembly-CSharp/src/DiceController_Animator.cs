using System.Collections;
using UnityEngine;

/// <summary>
/// 애니메이터로 굴리는 주사위 하나. 굴림 모션이 끝나면 나온 눈을 보이고 완료를 알린다.
/// </summary>
public class DiceController_Animator : MonoBehaviour
{
	private int result;

	private Animator anim;
	private UILabel lbNum;

	// 꺼진 팝업 안에서도 불리므로 Awake 를 기다리지 않는다.
	private void Init()
	{
		if (anim != null)
			return;
		anim = GetComponentInChildren<Animator>();
		lbNum = Util.FindChildRecursive(gameObject, "Label_Num").GetComponent<UILabel>();
	}

	public void HideDice()
	{
		Init();
		StopAllCoroutines();
		lbNum.text = string.Empty;
		anim.Play("hide", 0, 0f);
	}

	public void RollDice_Me(int _num, bool _twinkle, DeleGenericNoParam _dele)
	{
		Roll("blue", _num, _twinkle, _dele);
	}

	public void RollDice_You(int _num, bool _twinkle, DeleGenericNoParam _dele)
	{
		Roll("red", _num, _twinkle, _dele);
	}

	// 굴림 모션은 색과 나올 눈으로 고른다. 예: roll_blue_5
	private void Roll(string _color, int _num, bool _twinkle, DeleGenericNoParam _dele)
	{
		Init();
		StopAllCoroutines();
		result = _num;
		lbNum.text = string.Empty;
		StartCoroutine(Rolling(string.Format("roll_{0}_{1}", _color, _num), _twinkle, _dele));
	}

	private IEnumerator Rolling(string _state, bool _twinkle, DeleGenericNoParam _dele)
	{
		anim.Play(_state, 0, 0f);
		do
		{
			yield return null;
		}
		while (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);

		lbNum.text = result.ToString();
		if (_twinkle)
			anim.Play("twinkle", 1, 0f);

		if (_dele != null)
			_dele();
	}
}

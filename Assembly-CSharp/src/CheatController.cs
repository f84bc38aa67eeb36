/*
 * Each press of a cheat dice button sends InGameManager the face after the one last shown.
 * DisplayCheatDice1 and DisplayCheatDice2 store and show the value they are given, so the next
 * press starts from it.
 */
using UnityEngine;

/// <summary>
/// 치트 주사위: 버튼을 누를 때마다 왼쪽/오른쪽 주사위 눈을 1~6 으로 돌려 모드에 보내고, 모드가 정한 값을 보여준다.
/// </summary>
public class CheatController : MonoBehaviour
{
	private int dice1;
	private int dice2;

	private void Awake()
	{
		Util.FindChildRecursive(gameObject, "Button_Cheat_Dice1").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickDice1"));
		Util.FindChildRecursive(gameObject, "Button_Cheat_Dice2").GetComponent<UIButton>().onClick.Add(new EventDelegate(this, "OnClickDice2"));
	}

	private void OnClickDice1()
	{
		// Cycles 1 to 6: a stored 6 gives 6 % 6 + 1 = 1, and a stored 0 (before any display) gives
		// 1.
		InGameManager.Instance.SetCheatLeft(dice1 % 6 + 1);
	}

	private void OnClickDice2()
	{
		InGameManager.Instance.SetCheatRight(dice2 % 6 + 1);
	}

	public void DisplayCheatDice1(int _value)
	{
		dice1 = _value;
		Util.FindChildRecursive(gameObject, "Label_Cheat_Dice1").GetComponent<UILabel>().text = _value.ToString();
	}

	public void DisplayCheatDice2(int _value)
	{
		dice2 = _value;
		Util.FindChildRecursive(gameObject, "Label_Cheat_Dice2").GetComponent<UILabel>().text = _value.ToString();
	}
}

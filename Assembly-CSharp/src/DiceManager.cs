/*
 * Singleton, found or created on first access, that holds two animated dice per side, made from
 * the dice_6 prefab in Awake. SetDice_Me and SetDice_You set the face sprite from the move dice
 * table and remember the option effect. A roll hides all four dice, plays that effect and the roll
 * sound, and rolls one side's two dice. The caller is called back once both dice have finished.
 */
using DLL_Common.Enums;
using DLL_DataTables.UserAssets;
using UnityEngine;

/// <summary>
/// 이동 주사위. 두 선수 각각 주사위 두 개를 굴리고, 둘 다 멈추면 완료를 알린다.
/// 덱의 주사위(모양, 옵션 이펙트)는 SetDice_Me / SetDice_You 로 정한다.
/// </summary>
public class DiceManager : MonoBehaviour
{
	private static DiceManager _instance;

	private DiceController_Animator[] dice_me;
	private DiceController_Animator[] dice_you;
	private string effect_me;
	private string effect_you;
	private int count;
	private DeleGenericNoParam deleComplete;

	public static DiceManager Instance
	{
		get
		{
			if (!_instance)
			{
				// An existing DiceManager in the scene is used first; a new object is made only
				// when there is none.
				_instance = FindObjectOfType(typeof(DiceManager)) as DiceManager;
				if (!_instance)
				{
					var obj = new GameObject();
					obj.name = "DiceManager";
					_instance = obj.AddComponent(typeof(DiceManager)) as DiceManager;
				}
			}
			return _instance;
		}
	}

	private void Awake()
	{
		dice_me = MakeDice("Me");
		dice_you = MakeDice("You");
	}

	private DiceController_Animator[] MakeDice(string _who)
	{
		var dice = new DiceController_Animator[2];
		for (int i = 0; i < dice.Length; i++)
		{
			GameObject go = ObjectLoader.Instance.MakeGO("UI/Dice/dice_6");
			go.name = string.Format("Dice_{0}_{1}", _who, i + 1);
			Util.AttachTransform(go, transform);
			dice[i] = go.GetComponent<DiceController_Animator>();
			dice[i].HideDice();
		}
		return dice;
	}

	public void SetDice_Me(int _id, eDiceOpt _opt)
	{
		effect_me = SetDice(dice_me, _id, _opt);
	}

	public void SetDice_You(int _id, eDiceOpt _opt)
	{
		effect_you = SetDice(dice_you, _id, _opt);
	}

	private string SetDice(DiceController_Animator[] _dice, int _id, eDiceOpt _opt)
	{
		// An unknown id leaves the sprites unchanged, but the option effect is still looked up.
		MoveDiceDesc desc = ConfigData.theDiceDataTable.movedice_list.Find(p => p.idx == _id);
		if (desc != null)
		{
			foreach (var die in _dice)
				Util.FindChildRecursive(die.gameObject, "Sprite_Dice").GetComponent<UISprite>().spriteName = desc.icon_result;
		}

		OptCaptionDesc opt = ConfigData.theDiceOptsClientDataTable.opt_range_list.Find(p => p.dice_opt == _opt);
		// There is no effect for eDiceOpt.none or for an option missing from the table.
		return (_opt == eDiceOpt.none || opt == null) ? null : opt.opt_effect;
	}

	public void RollDice_Me(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
	{
		Roll(dice_me, effect_me, _dice1, _dice2, _bTwinkle, _dele);
	}

	public void RollDice_Other(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
	{
		Roll(dice_you, effect_you, _dice1, _dice2, _bTwinkle, _dele);
	}

	private void Roll(DiceController_Animator[] _dice, string _effect, int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
	{
		// Reset hides both sides, so a roll also clears the other side's dice and stops their
		// running rolls.
		Reset();
		// Both dice must finish before the callback; a new roll overwrites the count and the
		// callback.
		count = 2;
		deleComplete = _dele;

		if (!string.IsNullOrEmpty(_effect))
			Util.ShowSkillEffect(_effect, transform, 60);

		SoundManager.Instance.PlayEffect_RollDice();
		if (_dice == dice_me)
		{
			_dice[0].RollDice_Me(_dice1, _bTwinkle, CompleteDice);
			_dice[1].RollDice_Me(_dice2, _bTwinkle, CompleteDice);
		}
		else
		{
			_dice[0].RollDice_You(_dice1, _bTwinkle, CompleteDice);
			_dice[1].RollDice_You(_dice2, _bTwinkle, CompleteDice);
		}
	}

	private void CompleteDice()
	{
		// The first finished die drops the count to 1 and returns; the second drops it to 0 and
		// fires the callback.
		if (--count > 0 || deleComplete == null)
			return;

		// Clearing the field first lets the callback start a new roll without its new callback
		// being wiped.
		DeleGenericNoParam dele = deleComplete;
		deleComplete = null;
		dele();
	}

	public void Reset()
	{
		foreach (var die in dice_me)
			die.HideDice();
		foreach (var die in dice_you)
			die.HideDice();
	}
}

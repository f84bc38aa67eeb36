/*
 * Relays Spine animation events to handler methods. OnEvent turns the event's name into a
 * SendMessage call on this GameObject, so an event named like one of the methods below runs that
 * method. Dice and lobby messages go on to the parent object and are skipped when parent is unset.
 * HP, gold, skill and game-result messages go to GameGUIManager.Instance. Every SendMessage here
 * uses DontRequireReceiver, so a missing handler is ignored without error.
 */
using Spine.Unity;
using UnityEngine;

// 스파인 Anim 에모션 처리
public class AnimEventListener : MonoBehaviour
{
	SkeletonAnimation skeletonAnim;
	/// <summary>
	/// Target for the dice and lobby messages; nothing in this class assigns it.
	/// </summary>
	public GameObject parent;

	// Use this for initialization
	void Start()
	{

	}

	void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		// The event name doubles as the method name, and no argument is passed. For example, an
		// event "OnAnim_hp_down" calls OnAnim_hp_down on this GameObject's components.
		SendMessage(e.Data.Name, SendMessageOptions.DontRequireReceiver);
	}

	void OnComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
	}

	void OnEnd(Spine.AnimationState state, int trackIndex)
	{
	}

	//--------------------------------------------------------------
	private void idle_end()
	{
		//해당 스파인 객체(캐릭터의 기본 idle이 끝났을때 호출됨
	}

	private void select_end()
	{

	}

	//--------------------------------------------------------------

	/// <summary>
	/// 애니메이션과 주사위 눈금 동기화
	/// </summary>
	/// <param name="_name"></param>
	public void dice_disappear(string _name)
	{
		if (null == parent) return;

		// Passes _name along as the message argument, so the parent receives it unchanged.
		parent.SendMessage("dice_disappear", _name, SendMessageOptions.DontRequireReceiver);
	}

	public void dice_damage(string _name)
	{
		if (null == parent) return;

		parent.SendMessage("dice_damage", _name, SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_hp_down()
	{
		// Each GUI relay sends a message whose name matches its own method name; the me and you
		// variants differ only in that name.
		GameGUIManager.Instance.SendMessage("OnAnim_hp_down", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_hp_up()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_hp_up", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_gold_up_me()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_gold_up_me", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_gold_down_me()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_gold_down_me", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_gold_up_you()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_gold_up_you", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_gold_down_you()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_gold_down_you", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_hp_down_you()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_hp_down_you", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_hp_up_you()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_hp_up_you", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_Card_Drop_SFX()
	{
		// 주사위 내려 놓을 때 시점에 사운드 출력 (주사위 있는 곳에서 처리함)
	}

	public void OnAnim_Legend_Skill_Use()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_Legend_Skill_Use", SendMessageOptions.DontRequireReceiver);
	}

	//---------------------------
	public void OnAnim_GameResult_Throw_BOUNTY_GOLD()
	{
		// Game-result relays follow the same pattern, with the method name and the forwarded
		// message name identical.
		GameGUIManager.Instance.SendMessage("OnAnim_GameResult_Throw_BOUNTY_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_GameResult_Throw_GOLD()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_GameResult_Throw_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_GameResult_Lable_BOUNTY()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_GameResult_Lable_BOUNTY", SendMessageOptions.DontRequireReceiver);
	}

	public void OnAnim_GameResult_Lable_GOLD()
	{
		GameGUIManager.Instance.SendMessage("OnAnim_GameResult_Lable_GOLD", SendMessageOptions.DontRequireReceiver);
	}

	public void lobby_dice_ground()
	{
		// Unlike the dice relays, no argument is forwarded here.
		if (null == parent) return;
		parent.SendMessage("lobby_dice_ground", SendMessageOptions.DontRequireReceiver);
	}
}

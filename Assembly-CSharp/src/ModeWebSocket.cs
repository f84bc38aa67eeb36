/*
 * Forwards UI choices to the game-room turn state: actions only the local player takes go to the
 * my-turn state, while combat dice and toll acknowledgements go to the my-turn or other-turn state
 * depending on whose turn it is. ShipTarget carries an id and a seq for a targeted ship skill.
 */
using UnityEngine;
using DLL_Common.Enums;
using DLL_Common.Protocol.GameRoom;

// 인게임 모드(MODE.WebSocket) : Mode/WebSocket 오브젝트. InGameManager 가 SendMessage 로 보낸 선택을 게임룸 상태로 넘긴다.
public class ShipTarget
{
	public long sid;
	public int seq;
}

public class ModeWebSocket : MonoBehaviour
{
	/// <summary>
	/// Cheat dice values; a roll uses them only when both are above zero, otherwise a normal roll
	/// is made.
	/// </summary>
	private int cheatDice1;
	private int cheatDice2;

	void OnClickRollDiceMy(int _gagebar)
	{
		// Setting only one cheat value, such as 3 and 0, still gives a normal roll with the gauge
		// value.
		if (cheatDice1 > 0 && cheatDice2 > 0)
			WebSocketGameStateTurnMy.Instance.RollMovingDiceCheat(_gagebar, cheatDice1, cheatDice2);
		else
			WebSocketGameStateTurnMy.Instance.RollMovingDice(_gagebar);
	}

	void SetCheatDice1(int _value)
	{
		cheatDice1 = _value;
		GameGUIManager.Instance.DispalyCheat1(_value);
	}

	void SetCheatDice2(int _value)
	{
		cheatDice2 = _value;
		GameGUIManager.Instance.DispalyCheat2(_value);
	}

	void OnClickFreeMoveDestTile(int _destTile)
	{
		// The chosen destination tile answers the warp question.
		WebSocketGameStateTurnMy.Instance.Reply_WarpAsk(_destTile);
	}

	void Reply_FortressBuildAsk(bool _buy)
	{
		WebSocketGameStateTurnMy.Instance.Reply_FortressBuildAsk(_buy);
	}

	void Reply_SiegeWarAsk(bool _battle)
	{
		WebSocketGameStateTurnMy.Instance.Reply_SiegeWarAsk(_battle);
	}

	// 상대 턴의 응답은 TurnOther 상태로.
	void OnCompletePayToll(Notice_ReplySiegeWarAsk_PayToll _notice)
	{
		if (WebSocketGameManager.instance.IsMyTurn())
			WebSocketGameStateTurnMy.Instance.Ack_Notice_ReplySiegeWarAsk_PayToll(_notice);
		else
			WebSocketGameStateTurnOther.Instance.Ack_Notice_ReplySiegeWarAsk_PayToll(_notice);
	}

	void Reply_RollCombatDiceForCaptainCombat(int _gagebar)
	{
		if (WebSocketGameManager.instance.IsMyTurn())
			WebSocketGameStateTurnMy.Instance.Reply_RollCombatDiceForCaptainCombat(_gagebar);
		else
			WebSocketGameStateTurnOther.Instance.Reply_RollCombatDiceForCaptainCombat(_gagebar);
	}

	void Reply_RollCombatDiceForSiegeWar(int _gagebar)
	{
		if (WebSocketGameManager.instance.IsMyTurn())
			WebSocketGameStateTurnMy.Instance.Reply_RollCombatDiceForSiegeWar(_gagebar);
		else
			WebSocketGameStateTurnOther.Instance.Reply_RollCombatDiceForSiegeWar(_gagebar);
	}

	void Reply_RollCombatDiceForBossCombat(int _gagebar)
	{
		if (WebSocketGameManager.instance.IsMyTurn())
			WebSocketGameStateTurnMy.Instance.Reply_RollCombatDiceForBossCombat(_gagebar);
		else
			WebSocketGameStateTurnOther.Instance.Reply_RollCombatDiceForBossCombat(_gagebar);
	}

	/// <summary>
	/// The captain, ship and crew skill requests differ only in the reward type passed with the id.
	/// </summary>
	void Request_UsingSkill_Captain(long _sid)
	{
		WebSocketGameStateTurnMy.Instance.Request_UsingSkill(RewardType.Reward_ITM_CaptainCard, _sid);
	}

	void Request_UsingSkill_Ship(long _sid)
	{
		WebSocketGameStateTurnMy.Instance.Request_UsingSkill(RewardType.Reward_ITM_ShipCard, _sid);
	}

	/// <summary>
	/// Unlike the other skill requests, this one sends the ship id and the target seq directly.
	/// </summary>
	void Request_UsingSkill_ShipTraget(ShipTarget _target)
	{
		WebSocketGameStateTurnMy.Instance.Request_UsingShipSkillAtOnce(_target.sid, _target.seq);
	}

	void Request_UsingSkill_Crew(long _sid)
	{
		WebSocketGameStateTurnMy.Instance.Request_UsingSkill(RewardType.Reward_ITM_CrewCard, _sid);
	}
}

/*
 * Message type numbers for the game room: three negative values, request, reply and notice types
 * from 101 up, server sub-notice kinds from 1000001, and tutorial and round values from 2000001.
 * Nearly every member is defined as the previous member plus one, so its value depends on its
 * position. Adding, removing or reordering a member renumbers everything after it within that run.
 * SubNotificationDesc.t_idx uses this type to tag sub-notification payloads.
 */
using DLL_Common.Enums.GameRoom;
using DLL_Common.Enums;

namespace DLL_Common.Protocol.GameRoom
{
    public enum GameRoomProtocolType
    {
        /// <summary>
        /// Chained upward: Complete_Notice is -3, Wait_Notice -2 and Fortress_Combo -1, ending just
        /// below the explicit 0 of Captain_Move.
        /// </summary>
        Complete_Notice = -3,
        Wait_Notice = Complete_Notice+1,
        Fortress_Combo = Wait_Notice+1,
        /// <summary>
        /// Captain_Move and ErrorResponse are fixed at 0 and 1, so they do not move when the
        /// negative run above changes.
        /// </summary>
        Captain_Move = 0,
        
        ErrorResponse = 1,

        /// <summary>
        /// The game-room run starts at 101: Response_JoinGame is 102, Notice_BeReadyGame 103,
        /// Request_ReadyGame 104, Response_ReadyGame 105, Notice_StartGame 106, Ack_NoticeRead 107
        /// and Notice_StartTurn 108.
        /// </summary>
        Request_JoinGame = 101,
        Response_JoinGame = Request_JoinGame + 1,

        Notice_BeReadyGame = Response_JoinGame + 1,

        Request_ReadyGame = Notice_BeReadyGame + 1,
        Response_ReadyGame = Request_ReadyGame + 1,

        Notice_StartGame = Response_ReadyGame + 1,

        Ack_NoticeRead = Notice_StartGame + 1,

        Notice_StartTurn = Ack_NoticeRead + 1,

        /// <summary>
        /// Request_RollMovingDice is 109, Response 110, Notice 111, then
        /// Notice_FortressAttackInvader 112, Notice_SiegeWarAsk 113 and Notice_CaptainCombat 114.
        /// </summary>
        Request_RollMovingDice = Notice_StartTurn + 1,
        Response_RollMovingDice = Request_RollMovingDice + 1,
        Notice_RollMovingDice = Response_RollMovingDice + 1,
        Notice_FortressAttackInvader = Notice_RollMovingDice + 1,

        Notice_SiegeWarAsk = Notice_FortressAttackInvader + 1,
        Notice_CaptainCombat = Notice_SiegeWarAsk + 1,

        Reply_SiegeWarAsk = Notice_CaptainCombat + 1,       //사기전을 할것인지 답하는 
        Notice_ReplySiegeWarAsk_PayToll = Reply_SiegeWarAsk + 1,
        Notice_ReplySiegeWarAsk_Battle = Notice_ReplySiegeWarAsk_PayToll + 1,

        /// <summary>
        /// Fortress build ask and its replies take 118 to 121, and the warp ask, reply and moving
        /// notice take 122 to 124.
        /// </summary>
        Notice_FortressBuildAsk = Notice_ReplySiegeWarAsk_Battle + 1,
        Reply_FortressBuildAsk = Notice_FortressBuildAsk + 1,
        Notice_ReplyFortressBuildAsk_Build = Reply_FortressBuildAsk + 1,          
        Notice_ReplyFortressBuildAsk_Nothing = Notice_ReplyFortressBuildAsk_Build + 1,

        Notice_WarpAsk = Notice_ReplyFortressBuildAsk_Nothing + 1,
        Reply_WarpAsk = Notice_WarpAsk + 1,
        Notice_WarpMoving = Reply_WarpAsk + 1,

        /// <summary>
        /// Boss combat ask is 125, its reply 126 and Notice_BossCombat 127, and
        /// Notice_RollMovingDiceByDoubleAsk follows at 128.
        /// </summary>
        Notice_RollCombatDiceForBossCombatAsk = Notice_WarpMoving + 1,
        Reply_RollCombatDiceForBossCombat = Notice_RollCombatDiceForBossCombatAsk + 1,
        Notice_BossCombat = Reply_RollCombatDiceForBossCombat + 1,

        Notice_RollMovingDiceByDoubleAsk=Notice_BossCombat + 1,

        /// <summary>
        /// Skill use takes 129 to 131, followed by Notice_EndGame 132, Notice_GameResult 133 and
        /// Cheat_SetCombatResult 134.
        /// </summary>
        Request_UsingSkill = Notice_RollMovingDiceByDoubleAsk + 1,
        Response_UsingSkill = Request_UsingSkill + 1,
        Notice_UsingSkill = Response_UsingSkill + 1,

        Notice_EndGame = Notice_UsingSkill + 1,
        Notice_GameResult = Notice_EndGame + 1,

        Cheat_SetCombatResult = Notice_GameResult + 1,

        /// <summary>
        /// Combat-dice asks and replies for captain combat (135, 136) and siege war (137, 138) come
        /// after the cheat value. Notice_PrepareTurn lands at 139 because it is chained after them.
        /// </summary>
        Notice_RollCombatDiceForCaptainCombatAsk = Cheat_SetCombatResult + 1,
        Reply_RollCombatDiceForCaptainCombat = Notice_RollCombatDiceForCaptainCombatAsk + 1,

        Notice_RollCombatDiceForSiegeWarAsk = Reply_RollCombatDiceForCaptainCombat + 1,
        Reply_RollCombatDiceForSiegeWar = Notice_RollCombatDiceForSiegeWarAsk + 1,

        Notice_PrepareTurn= Reply_RollCombatDiceForSiegeWar + 1,

        /// <summary>
        /// The three roll results are 140, 141 and 142, in the order captain, siege, boss.
        /// </summary>
        Notice_RollCombatDiceForCaptainCombat = Notice_PrepareTurn + 1,
        Notice_RollCombatDiceForSiegeWar = Notice_RollCombatDiceForCaptainCombat + 1,
        Notice_RollCombatDiceForBossCombat = Notice_RollCombatDiceForSiegeWar + 1,

        /// <summary>
        /// Ship skill at once takes 143 and 144, then Notice_WarpMovingAtOnce 145,
        /// Notice_AutoBuildFortress 146, Notice_UsingSkillAsk 147 and Notice_EndInGameTutorial 148.
        /// </summary>
        Request_UsingShipSkillAtOnce = Notice_RollCombatDiceForBossCombat + 1,
        Response_UsingShipSkillAtOnce = Request_UsingShipSkillAtOnce + 1,
        Notice_WarpMovingAtOnce = Response_UsingShipSkillAtOnce + 1,

        Notice_AutoBuildFortress = Notice_WarpMovingAtOnce + 1,

        Notice_UsingSkillAsk = Notice_AutoBuildFortress + 1,

        Notice_EndInGameTutorial = Notice_UsingSkillAsk + 1,

        /// <summary>
        /// Tutorial skip takes 149 and 150, rejoin 151 and 152, and keep-alive 153 and 154.
        /// Notice_GameCanceled is 155, and Notice_CompleteMoveCharacter closes the run at 156,
        /// leaving a wide gap before the server-notice range.
        /// </summary>
        Request_Tutorial_Skip = Notice_EndInGameTutorial + 1,
        Response_Tutorial_Skip = Request_Tutorial_Skip + 1,
        Request_ReJoinGame = Response_Tutorial_Skip + 1,
        Response_ReJoinGame = Request_ReJoinGame + 1,
        Request_KeepAlive = Response_ReJoinGame + 1,
        Response_KeepAlive = Request_KeepAlive + 1,
        Notice_GameCanceled=Response_KeepAlive+1, 
        Notice_CompleteMoveCharacter = Notice_GameCanceled + 1,
/// <summary>
/// ServerNotice
/// </summary>
        SNotice_Start = 1000001,

        /// <summary>
        /// Each following member is one more than the one before: SNotice_SEN_Captain_HP_Damage is
        /// 1000002, Healing 1000003, Gold_Plus 1000004 and Gold_Minus 1000005.
        /// </summary>
        SNotice_SEN_Captain_HP_Damage = SNotice_Start + 1,
        SNotice_SEN_Captain_HP_Healing = SNotice_SEN_Captain_HP_Damage+1,

        SNotice_SEN_Gold_Plus = SNotice_SEN_Captain_HP_Healing + 1,
        SNotice_SEN_Gold_Minus = SNotice_SEN_Gold_Plus + 1,

        SNotice_SEN_Remove = SNotice_SEN_Gold_Minus + 1,

        SNotice_SEN_FortressStUP = SNotice_SEN_Remove + 1,
        SNotice_SEN_FortressStDN = SNotice_SEN_FortressStUP + 1,

        SNotice_SEN_Trap_Shark = SNotice_SEN_FortressStDN + 1,
        SNotice_SEN_Trap_Gold_Burn = SNotice_SEN_Trap_Shark + 1,

        /// <summary>
        /// SNotice_SEN_FortressBuild is 1000011, and SNotice_SEN_Finish further on is 1000016.
        /// </summary>
        SNotice_SEN_FortressBuild = SNotice_SEN_Trap_Gold_Burn + 1,
        
        SNotice_SEN_Add = SNotice_SEN_FortressBuild + 1,

        SNotice_SEN_FortressLvDN = SNotice_SEN_Add + 1,

        SNotice_SEN_FortressRestore = SNotice_SEN_FortressLvDN + 1,

        SNotice_SEN_FortressDemolish = SNotice_SEN_FortressRestore + 1,

        SNotice_SEN_Finish = SNotice_SEN_FortressDemolish + 1,

        SNotice_SEN_Captain_HP_Damage_2 = SNotice_SEN_Finish + 1,

        SNotice_SEN_Captain_HP_Damage_BY_TRAP = SNotice_SEN_Captain_HP_Damage_2 + 1,

        SNotice_SEN_Immune = SNotice_SEN_Captain_HP_Damage_BY_TRAP + 1,

        SNotice_SEN_Captain_CombatBuff = SNotice_SEN_Immune + 1,

        /// <summary>
        /// SNotice_CoolTurn, at 1000021, sits inside the chain without SEN in its name and still
        /// takes the next number.
        /// </summary>
        SNotice_CoolTurn = SNotice_SEN_Captain_CombatBuff + 1,

        SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk = SNotice_CoolTurn + 1,

        SNotice_SEN_Gold_Stolen_Plus = SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk + 1,

        SNotice_SEN_Gold_Stolen_Minus = SNotice_SEN_Gold_Stolen_Plus + 1,

        SNotice_SEN_Cantain_HP_Damage_DOT = SNotice_SEN_Gold_Stolen_Minus + 1,

        SNotice_SEN_Captain_CombatBuff_ReduceDMG = SNotice_SEN_Cantain_HP_Damage_DOT + 1,

        SNotice_SEN_Arrive_FortressDemolish = SNotice_SEN_Captain_CombatBuff_ReduceDMG + 1,

        SNotice_SEN_Kick_MyHighLvFortress = SNotice_SEN_Arrive_FortressDemolish + 1,

        SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG = SNotice_SEN_Kick_MyHighLvFortress + 1,

        SNotice_SEN_Trap_BuildAndStolen = SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG + 1,

        SNotice_SEN_Trap_SharkAndMagnet = SNotice_SEN_Trap_BuildAndStolen + 1,

        SNotice_SEN_Trap_SharkAndBuff = SNotice_SEN_Trap_SharkAndMagnet + 1,

        /// <summary>
        /// The three names with a leading underscore are ordinary chain members at 1000033 to
        /// 1000035. Removing them would shift every value from SNotice_SEN_Ship_CoolTurn_MAX
        /// onward.
        /// </summary>
        _SNotice_SEN_Remove_Active_Common = SNotice_SEN_Trap_SharkAndBuff + 1,
        _SNotice_SEN_Remove_EquipSkill_E_Fortress = _SNotice_SEN_Remove_Active_Common + 1,
        _SNotice_SEN_Remove_EquipSkill_E_Tile_Fortress = _SNotice_SEN_Remove_EquipSkill_E_Fortress + 1,

        SNotice_SEN_Ship_CoolTurn_MAX = _SNotice_SEN_Remove_EquipSkill_E_Tile_Fortress + 1,
        SNotice_SEN_Ship_CoolTurn_Init = SNotice_SEN_Ship_CoolTurn_MAX + 1,

        SNotice_SEN_FortressStatDN_And_Remove_EquipSkill_E_Fortress = SNotice_SEN_Ship_CoolTurn_Init + 1,

        SNotice_TakeDamageByPass = SNotice_SEN_FortressStatDN_And_Remove_EquipSkill_E_Fortress + 1,

        SNotice_SEN_Remove_EquipSkill = SNotice_TakeDamageByPass + 1,

        SNotice_SEN_TakeDamageBYKickMyHighLvFortress = SNotice_SEN_Remove_EquipSkill + 1,

        SNotice_SEN_FortressLvUP = SNotice_SEN_TakeDamageBYKickMyHighLvFortress + 1,

        SNotice_SEN_FortressChangeOwner = SNotice_SEN_FortressLvUP + 1,

        SNotice_SEN_Defend_StatDN = SNotice_SEN_FortressChangeOwner + 1,

        SNotice_SEN_PopUpCannon = SNotice_SEN_Defend_StatDN + 1,

        SNotice_SEN_Direction_Blizzard = SNotice_SEN_PopUpCannon + 1,

        SNotice_SEN_Finish_Magnet = SNotice_SEN_Direction_Blizzard + 1,

        SNotice_SEN_Trap_SharkAndGoldBurn = SNotice_SEN_Finish_Magnet + 1,

        SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP = SNotice_SEN_Trap_SharkAndGoldBurn + 1,

        SNotice_SEN_FortressBuff_Add_Dice = SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP + 1,
        
        SNotice_SEN_Gold_Stolen= SNotice_SEN_FortressBuff_Add_Dice + 1,

        SNotice_SEN_SetHP_E_Lightning = SNotice_SEN_Gold_Stolen +1,

        SNotice_SEN_ForcedBattle = SNotice_SEN_SetHP_E_Lightning + 1,
        /// <summary>
        /// SNotice_SEN_EquipTurnInfo is the last server-notice value, 1000054. A member chained
        /// after it would get 1000055 and leave every earlier value unchanged.
        /// </summary>
        SNotice_SEN_EquipTurnInfo = SNotice_SEN_ForcedBattle + 1,

        /// <summary>
        /// Separate base for tutorial and round values: SNotice_Tutorial_PopUp is 2000002 and
        /// SNotice_Round_Alarm 2000003.
        /// </summary>
        SNotice_Tutorial_Start = 2000001,
        SNotice_Tutorial_PopUp = SNotice_Tutorial_Start + 1,

        SNotice_Round_Alarm  = SNotice_Tutorial_PopUp + 1
    }
}

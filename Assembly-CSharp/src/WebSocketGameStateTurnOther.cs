/*
 * Handles the game-room server messages that arrive while the other player holds the turn. A
 * single shared instance parses each message's JSON into its protocol class and, in most cases,
 * hands it to ActorManager.PlayActor under a key equal to the type name, so the opponent's moves,
 * skills and combats are played from there. A few question-type messages only touch the GUI or
 * write a console log, because the local player answers nothing on the opponent's turn. The public
 * Ack_ and Reply_ methods build outgoing packets stamped with the room id from
 * WebSocketGameManager.gamematch.rID and the logged-in uId, then send them through SendBinData.
 * The end-of-game result also writes rank, league, medal and currency data into the shared
 * MyUserData before its actor plays.
 */
using UnityEngine;
using System;

using DLL_Common;
using Newtonsoft.Json;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Enums;

/// <summary>
/// State object used while the opponent acts. It overrides Open, Close and BinaryReceived from
/// WebSocketGameState and keeps no per-turn fields, so all game data it reads or writes lives in
/// the manager singletons.
/// </summary>
public class WebSocketGameStateTurnOther : WebSocketGameState
{
    /// <summary>
    /// Single instance, created on first use. Because the field is volatile, each read sees the
    /// latest write made from any thread.
    /// </summary>
    private static volatile WebSocketGameStateTurnOther instance;

    /// <summary>
    /// The constructor is private, so Instance is the only way to get the object.
    /// </summary>
    private WebSocketGameStateTurnOther()
    {
    }

    public static WebSocketGameStateTurnOther Instance
    {
        // The first call creates the object and every later call returns that same object.
        get
        {
            if (instance == null)
            {
                instance = new WebSocketGameStateTurnOther();
            }
            return instance;
        }
    }

    /// <summary>
    /// Entering the state only asks InGameManager to ready the opponent's dice. Nothing is reset
    /// here because this class holds no turn state.
    /// </summary>
    public override void Open()
    {
        InGameManager.Instance.ReadyDiceOther();
    }

    /// <summary>
    /// Nothing needs releasing on exit, since Open allocates nothing in this class.
    /// </summary>
    public override void Close()
    {
    }

    // Process Binary Data
    public override void BinaryReceived(GameRoomProtocolType _type, string _json)
    {
        // Routes each message by its protocol type to one handler. The JSON text is passed through
        // unchanged and each handler deserializes it into the matching class, so a type with no
        // case here falls to the default branch. JsonConvert throws on malformed JSON and no
        // handler catches that exception, so it leaves BinaryReceived.
        switch (_type)
        {
            case GameRoomProtocolType.Notice_PrepareTurn:
                {
                    Handle_GameRoomServer_Notice_PrepareTurn(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_StartTurn:
                {
                    Handle_GameRoomServer_Notice_StartTurn(ref _json);
                }
                break;
            // This type is accepted with no action, which keeps it out of the default branch and
            // its red log line.
            case GameRoomProtocolType.Notice_CompleteMoveCharacter:
                {
                }
                break;
            case GameRoomProtocolType.Notice_RollMovingDice:
                {
                    Handle_GameRoomServer_Notice_RollMovingDice(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_RollMovingDiceByDoubleAsk:
                {
                    Handle_GameRoomServer_Notice_RollMovingDiceByDoubleAsk(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_WarpAsk:
                {
                    Handle_GameRoomServer_Notice_WarpAsk(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_WarpMoving:
                {
                    Handle_GameRoomServer_Notice_WarpMoving(ref _json);
                }
                break;
            case GameRoomProtocolType.Response_UsingShipSkillAtOnce:
                {
                    Handle_GameRoomServer_Response_UsingShipSkillAtOnce(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_WarpMovingAtOnce:
                {
                    Handle_GameRoomServer_Notice_WarpMovingAtOnce(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_FortressBuildAsk:
                {
                    Handle_GameRoomServer_Notice_FortressBuildAsk(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_ReplyFortressBuildAsk_Build:
                {
                    Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Build(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_ReplyFortressBuildAsk_Nothing:
                {
                    Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_UsingSkillAsk:
                {
                    Handle_GameRoomServer_Notice_UsingSkillAsk(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_RollCombatDiceForCaptainCombatAsk:
                {
                    Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombatAsk(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_RollCombatDiceForCaptainCombat:
                {
                    Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombat(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_CaptainCombat:
                {
                    Handle_GameRoomServer_Notice_CaptainCombat(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_FortressAttackInvader:
                {
                    Handle_GameRoomServer_Notice_FortressAttackInvader(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_SiegeWarAsk:
                {
                    Handle_GameRoomServer_Notice_SiegeWarAsk(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_ReplySiegeWarAsk_PayToll:
                {
                    Handle_GameRoomServer_Notice_ReplySiegeWarAsk_PayToll(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_RollCombatDiceForSiegeWarAsk:
                {
                    Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWarAsk(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_RollCombatDiceForSiegeWar:
                {
                    Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWar(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_ReplySiegeWarAsk_Battle:
                {
                    Handle_GameRoomServer_Notice_ReplySiegeWarAsk_Battle(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_RollCombatDiceForBossCombatAsk:
                {
                    Handle_GameRoomServer_Notice_RollCombatDiceForBossCombatAsk(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_RollCombatDiceForBossCombat:
                {
                    Handle_GameRoomServer_Notice_RollCombatDiceForBossCombat(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_BossCombat:
                {
                    Handle_GameRoomServer_Notice_BossCombat(ref _json);
                }
                break;
            case GameRoomProtocolType.Response_UsingSkill:
                {
                    Handle_GameRoomServer_Response_UsingSkill(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_UsingSkill:
                {
                    Handle_GameRoomServer_Notice_UsingSkill(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_EndGame:
                {
                    Handle_GameRoomServer_Notice_EndGame(ref _json);
                }
                break;
            case GameRoomProtocolType.Notice_GameResult:
                {
                    Handle_GameRoomServer_Notice_GameResult(ref _json);
                }
                break;
            // An unmatched type is only logged in red to the console. The message is dropped and
            // no acknowledgement is sent for it.
            default:
                {
                    Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.Console, "FF0000");
                }
                break;
        }
    }
    /// <summary>
    /// Every handler that plays a notice follows the same pattern: it passes a key string equal to
    /// the message type name, together with a notice object of that same type.
    /// </summary>
    private void Handle_GameRoomServer_Notice_PrepareTurn(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_PrepareTurn notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_PrepareTurn>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_PrepareTurn>("Notice_PrepareTurn", notice);
    }

    /// <summary>
    /// The opponent's turn start is played the same way, with no other client-side change.
    /// </summary>
    private void Handle_GameRoomServer_Notice_StartTurn(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_StartTurn notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_StartTurn>(_json);
        ActorManager.Instance.PlayActor<Notice_StartTurn>("Notice_StartTurn", notice);
    }

    /// <summary>
    /// AllHide_UI runs before the JSON is parsed, so the in-game UI is hidden even when parsing
    /// throws. Only after that is the roll handed to ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_RollMovingDice(ref string _json)
    {
        InGameManager.Instance.AllHide_UI();

        DLL_Common.Protocol.GameRoom.Notice_RollMovingDice notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollMovingDice>(_json);
        ActorManager.Instance.PlayActor<Notice_RollMovingDice>("Notice_RollMovingDice", notice);
    }

    /// <summary>
    /// A request to roll again after a double needs no answer from the local player. Only the
    /// emotion selection for the other side is set, and the JSON is never read.
    /// </summary>
    private void Handle_GameRoomServer_Notice_RollMovingDiceByDoubleAsk(ref string _json)
    {
        GameGUIManager.Instance.SetEmotionSelect_Other();
    }

    /// <summary>
    /// Builds an Ack_NoticeRead for a moving-dice notice. grid takes the room id, uid takes the
    /// local user id, and nSeq is copied from the notice, so the ack names that exact notice. The
    /// method is public and takes the already-parsed notice, which leaves the moment of sending to
    /// the caller.
    /// </summary>
    public void Ack_Notice_RollMovingDice(DLL_Common.Protocol.GameRoom.Notice_RollMovingDice _notice)
    {
        DLL_Common.Protocol.GameRoom.Ack_NoticeRead response = new DLL_Common.Protocol.GameRoom.Ack_NoticeRead();
        response.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        response.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        response.nSeq = _notice.nSeq;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, response);
    }

    /// <summary>
    /// A warp question is not shown on the opponent's turn. The handler only writes a console line
    /// and ignores the JSON.
    /// </summary>
    private void Handle_GameRoomServer_Notice_WarpAsk(ref string _json)
    {
        Debug.Log("Other Pass : Handle_GameRoomServer_Notice_FortressBuildAsk");
    }

    /// <summary>
    /// The opponent's warp move is parsed and played through ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_WarpMoving(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_WarpMoving notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_WarpMoving>(_json);
        ActorManager.Instance.PlayActor<Notice_WarpMoving>("Notice_WarpMoving", notice);
    }

    /// <summary>
    /// Sends the same acknowledgement as Ack_Notice_RollMovingDice, this time for a warp-move
    /// notice. Its nSeq again comes from the notice passed in.
    /// </summary>
    public void Ack_Notice_WarpMoving(DLL_Common.Protocol.GameRoom.Notice_WarpMoving _notice)
    {
        DLL_Common.Protocol.GameRoom.Ack_NoticeRead response = new DLL_Common.Protocol.GameRoom.Ack_NoticeRead();
        response.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        response.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        response.nSeq = _notice.nSeq;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, response);
    }

    private void Handle_GameRoomServer_Response_UsingShipSkillAtOnce(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Response_UsingShipSkillAtOnce notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Response_UsingShipSkillAtOnce>(_json);
    }

    /// <summary>
    /// An instant warp is played the same way as an ordinary warp move.
    /// </summary>
    private void Handle_GameRoomServer_Notice_WarpMovingAtOnce(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_WarpMovingAtOnce notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_WarpMovingAtOnce>(_json);
        ActorManager.Instance.PlayActor<Notice_WarpMovingAtOnce>("Notice_WarpMovingAtOnce", notice);
    }

    /// <summary>
    /// No build popup is opened for the opponent's building tile. As with the double-roll request,
    /// the handler sets the emotion selection for the other side and logs one console line; the
    /// JSON is not read.
    /// </summary>
    private void Handle_GameRoomServer_Notice_FortressBuildAsk(ref string _json)
    {
        GameGUIManager.Instance.SetEmotionSelect_Other();
        Util.Log("상대턴에서 건물을 지을건지에 대한 팝업을 띄우지 않는다.", LogOption.Console, "FF0000");
    }

    /// <summary>
    /// The opponent's build reply is parsed and played through ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Build(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Build>(_json);
        ActorManager.Instance.PlayActor<Notice_ReplyFortressBuildAsk_Build>("Notice_ReplyFortressBuildAsk_Build", notice);
    }

    private void Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Nothing notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_ReplyFortressBuildAsk_Nothing>(_json);
    }

    /// <summary>
    /// A skill-use question is played through ActorManager. Build and siege questions, by contrast,
    /// only change the GUI or write a log line.
    /// </summary>
    private void Handle_GameRoomServer_Notice_UsingSkillAsk(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_UsingSkillAsk notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_UsingSkillAsk>(_json);
        ActorManager.Instance.PlayActor<Notice_UsingSkillAsk>("Notice_UsingSkillAsk", notice);
    }

    /// <summary>
    /// This captain-combat dice request is played here, not answered. A reply packet is built only
    /// when Reply_RollCombatDiceForCaptainCombat is called.
    /// </summary>
    private void Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombatAsk(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombatAsk notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombatAsk>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombatAsk>("Notice_RollCombatDiceForCaptainCombatAsk", notice);
    }


    /// <summary>
    /// Sends the local gauge value for captain combat. grid and uid are filled as in the acks, and
    /// _gagebar is sent exactly as given, with no range check in this method.
    /// </summary>
    public void Reply_RollCombatDiceForCaptainCombat(int _gagebar)
    {
        DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForCaptainCombat response = new DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForCaptainCombat();
        response.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        response.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        response.gagebar = _gagebar;

        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForCaptainCombat, response);
    }

    /// <summary>
    /// The captain-combat roll result is handed to ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombat(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombat notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombat>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForCaptainCombat>("Notice_RollCombatDiceForCaptainCombat", notice);
    }

    /// <summary>
    /// The captain combat outcome is handed to ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_CaptainCombat(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_CaptainCombat notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_CaptainCombat>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_CaptainCombat>("Notice_CaptainCombat", notice);
    }

    /// <summary>
    /// The fortress attack on the invader is handed to ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_FortressAttackInvader(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_FortressAttackInvader>("Notice_FortressAttackInvader", notice);
    }

    /// <summary>
    /// No siege question is shown on the opponent's turn. The message is only logged in red and its
    /// JSON is not read.
    /// </summary>
    private void Handle_GameRoomServer_Notice_SiegeWarAsk(ref string _json)
    {
        Util.Log("상대턴에서 요새와 싸울지에 대한 팝업을 띄우지 않는다.", LogOption.Console, "FF0000");
    }

    /// <summary>
    /// Toll payment does not go through ActorManager. The parsed notice goes straight to
    /// InGameManager.TileFightPayToll, so the toll effect starts as soon as the message is handled.
    /// </summary>
    private void Handle_GameRoomServer_Notice_ReplySiegeWarAsk_PayToll(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll>(_json);
        InGameManager.Instance.TileFightPayToll(notice);

    }


    /// <summary>
    /// Acknowledges a toll notice. grid, uid and nSeq are filled exactly as in the other Ack_
    /// methods.
    /// </summary>
    public void Ack_Notice_ReplySiegeWarAsk_PayToll(DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_PayToll _notice)
    {
        DLL_Common.Protocol.GameRoom.Ack_NoticeRead response = new DLL_Common.Protocol.GameRoom.Ack_NoticeRead();
        response.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        response.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        response.nSeq = _notice.nSeq;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, response);
    }

    /// <summary>
    /// The siege-war dice request is played here, not answered. Reply_RollCombatDiceForSiegeWar
    /// sends the answer when it is called.
    /// </summary>
    private void Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWarAsk(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWarAsk notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWarAsk>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWarAsk>("Notice_RollCombatDiceForSiegeWarAsk", notice);
    }

    /// <summary>
    /// Same packet shape as the captain-combat reply: room id, user id and the unchecked gauge
    /// value, sent under the siege-war reply type.
    /// </summary>
    public void Reply_RollCombatDiceForSiegeWar(int _gagebar)
    {
        DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForSiegeWar response = new DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForSiegeWar();
        response.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        response.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        response.gagebar = _gagebar;

        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForSiegeWar, response);
    }

    /// <summary>
    /// The siege-war roll result is handed to ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWar(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWar notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWar>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForSiegeWar>("Notice_RollCombatDiceForSiegeWar", notice);
    }

    /// <summary>
    /// The opponent's choice to fight the fortress is played through ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_ReplySiegeWarAsk_Battle(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_Battle notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_Battle>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_ReplySiegeWarAsk_Battle>("Notice_ReplySiegeWarAsk_Battle", notice);
    }

    /// <summary>
    /// The boss-combat dice request is played here, not answered. Reply_RollCombatDiceForBossCombat
    /// sends the answer when it is called.
    /// </summary>
    private void Handle_GameRoomServer_Notice_RollCombatDiceForBossCombatAsk(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombatAsk notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombatAsk>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombatAsk>("Notice_RollCombatDiceForBossCombatAsk", notice);
    }

    /// <summary>
    /// Same packet shape as the other two combat replies, sent under the boss-combat reply type.
    /// </summary>
    public void Reply_RollCombatDiceForBossCombat(int _gagebar)
    {
        DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForBossCombat response = new DLL_Common.Protocol.GameRoom.Reply_RollCombatDiceForBossCombat();
        response.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        response.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        response.gagebar = _gagebar;

        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForBossCombat, response);
    }

    /// <summary>
    /// The boss-combat roll result is handed to ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_RollCombatDiceForBossCombat(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombat notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombat>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_RollCombatDiceForBossCombat>("Notice_RollCombatDiceForBossCombat", notice);
    }

    /// <summary>
    /// The boss combat outcome is handed to ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_BossCombat(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_BossCombat notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_BossCombat>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_BossCombat>("Notice_BossCombat", notice);
    }
    
    private void Handle_GameRoomServer_Response_UsingSkill(ref string _json)
    {
        Debug.Log("Handle_GameRoomServer_Response_UsingSkill");
        DLL_Common.Protocol.GameRoom.Response_UsingSkill notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Response_UsingSkill>(_json);
    }

    /// <summary>
    /// The opponent's skill use is played through ActorManager.
    /// </summary>
    private void Handle_GameRoomServer_Notice_UsingSkill(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_UsingSkill notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_UsingSkill>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_UsingSkill>("Notice_UsingSkill", notice);
    }

    /// <summary>
    /// The end-of-game notice only plays its actor. Stored player data changes only in the result
    /// handler below.
    /// </summary>
    private void Handle_GameRoomServer_Notice_EndGame(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_EndGame notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_EndGame>(_json);
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_EndGame>("Notice_EndGame", notice);
    }

    /// <summary>
    /// Copies the final result into MyUserData step by step and plays the result actor last.
    /// </summary>
    private void Handle_GameRoomServer_Notice_GameResult(ref string _json)
    {
        DLL_Common.Protocol.GameRoom.Notice_GameResult notice = JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.Notice_GameResult>(_json);
        
        // bbupgrade reads bbid from rankGameSummary in the notice, before that summary is stored
        // further down. For example, chgGrade 1 with bbid 7 sets bbupgrade to 7, while chgGrade 0
        // or below sets 0.
        if (notice.chgGrade > 0)
        {
            MonoSingleton<MyUserData>.instance.bbupgrade = notice.rankGameSummary.bbid;
        }
        else
        {
            MonoSingleton<MyUserData>.instance.bbupgrade = 0;   //0이면 승급없음, 승급할때 처리됨(이겼을때만)
        }
        
        // Same rule for the league. league_upgrade 1 with lg_grade 3 stores 3, while any value of
        // 0 or below clears clupgrade, so a value from an earlier game never carries over.
        if (notice.league_upgrade > 0)
        {
            MonoSingleton<MyUserData>.instance.clupgrade = notice.leagueSummary.lg_grade; //not 0 -> 승급함 
        }
        else
        {
            MonoSingleton<MyUserData>.instance.clupgrade = 0;   //0이면 승급없음, 승급할때 처리됨(이겼을때만)
        }
        
        // The medal record is replaced by a clone of the server's, so later increments change only
        // the stored copy and not the notice object. When medalinfo is null, the previous srvMedal
        // is kept as it was.
        if (notice.medalinfo != null)
        {
            MonoSingleton<MyUserData>.instance.srvMedal = null;
            MonoSingleton<MyUserData>.instance.srvMedal = UtilEX.Clone(notice.medalinfo);
        }
        
        // Bonuses are added after the clone, so they stack on the fresh server counts. For
        // example, combo 3 from medalinfo plus one entry of type 4002 with value 2 leaves combo at
        // 5. Entry types other than the three checked are skipped. If medalinfo was null, the
        // bonuses add to the counts kept from before.
        if (notice.mdice_bonus != null)
        {
            foreach (var item in notice.mdice_bonus.list)
            {
                if (item.type == RewardType.Reward_Medal_Boss)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals += item.value;
                }
                if (item.type == RewardType.Reward_Medal_Combo)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.combo += item.value;
                }
                if (item.type == RewardType.Reward_Medal_Ko)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.ko += item.value;
                }
            }
        }
            
        //승리시 승급
        if (notice.rankGameSummary != null)
        {
            // The stored rank summary becomes the very object carried by the notice. It is only
            // replaced when the notice has one.
            MonoSingleton<MyUserData>.instance.srvData.rankGameSummary = notice.rankGameSummary;
        }
        
        //리그승급
        if (notice.leagueSummary != null)
        {
            // The league summary is replaced on the same terms as the rank summary.
            MonoSingleton<MyUserData>.instance.srvData.leagueSummary = notice.leagueSummary;
        }

        // Each currency is overwritten only when the server sent it. For example, GOLD present
        // with GEM null updates gold and leaves the stored gem value as it was.
        if (notice.synch_fcPack != null)
        {
            if(notice.synch_fcPack.GOLD != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = notice.synch_fcPack.GOLD;
            }
            if (notice.synch_fcPack.GEM != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = notice.synch_fcPack.GEM;
            }
        }
           
        // The same partial update applies to freeBC and gpBC. A missing BCC block leaves both
        // stored values untouched.
        if(notice.BCC != null )
        {
            if (notice.BCC.freeBC != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC = notice.BCC.freeBC;
            }
            if (notice.BCC.gpBC != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC = notice.BCC.gpBC;
            }
        }

        //중요 : PlayActor 출력이 끝날후 -> end 처리 -> InGamePopupResultwin의 OnTitle함수에서 체크한다
        //lastgameresult때문에 여기서 결과팝업을 띄우지 않는다
        ActorManager.Instance.PlayActor<DLL_Common.Protocol.GameRoom.Notice_GameResult>("Notice_GameResult", notice);
    }
}

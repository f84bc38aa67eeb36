/*
 * Handles the server messages of a player's turn in a match and builds the requests the player
 * sends back. BinaryReceived switches on the protocol type and hands the JSON body to one handler
 * per message. Most handlers deserialize it with Newtonsoft.Json and give the object to
 * ActorManager.PlayActor under a key equal to the message type name; a few go straight to
 * InGameManager or GameGUIManager. The public Reply_, Request_ and Ack_ methods stamp each message
 * with the current room id and user id before SendBinData sends it. The game result handler writes
 * grades, medals, currency and summaries into MyUserData before its actor plays.
 */
using UnityEngine;
using DLL_Common.UserAssets;
using DLL_Common.Enums;
using DLL_Common.Protocol.GameRoom;

using Newtonsoft.Json;
using guid = System.Int64;

/// <summary>
/// One shared instance handles every turn message. It keeps no match fields of its own, so room id,
/// user ids and stored rewards are read from the managers on each call.
/// </summary>
public class WebSocketGameStateTurnMy : WebSocketGameState
{
    /// <summary>
    /// The shared handler. Instance creates it on first read, and no shown code assigns it again
    /// after that.
    /// </summary>
    static volatile WebSocketGameStateTurnMy instance;
    /// <summary>
    /// Private, so the only way to get a handler is through Instance.
    /// </summary>
    WebSocketGameStateTurnMy() { }

    public static WebSocketGameStateTurnMy Instance
    {
        get
        {
            // On the first access the field is null and a handler is built. Every later read
            // returns that same object.
            if (instance == null)
            {
                instance = new WebSocketGameStateTurnMy();
            }
            return instance;
        }
    }

    public override void Open() 
	{
    }
    
    public override void Close() 
	{

    }

    /// <summary>
    /// Routes one message by its protocol type. Each handler takes _json by ref, and none of them
    /// reassigns it.
    /// </summary>
    public override void BinaryReceived( GameRoomProtocolType _type, string _json ) 
    {
        switch (_type)
        {
            case GameRoomProtocolType.Notice_PrepareTurn:
                Handle_GameRoomServer_Notice_PrepareTurn(ref _json);
                break;

            case GameRoomProtocolType.Notice_StartTurn:
                Handle_GameRoomServer_Notice_StartTurn(ref _json);
                break;

            // This response is accepted and dropped. The roll result is acted on when
            // Notice_RollMovingDice arrives.
            case GameRoomProtocolType.Response_RollMovingDice:
                break;

            case GameRoomProtocolType.Notice_RollMovingDice:
                Handle_GameRoomServer_Notice_RollMovingDice(ref _json);
                break;

            case GameRoomProtocolType.Notice_RollMovingDiceByDoubleAsk:
                Handle_GameRoomServer_Notice_RollMovingDiceByDoubleAsk(ref _json);
                break;

            case GameRoomProtocolType.Notice_WarpAsk:
                Handle_GameRoomServer_Notice_WarpAsk(ref _json);
                break;

            case GameRoomProtocolType.Notice_WarpMoving:
                Handle_GameRoomServer_Notice_WarpMoving(ref _json);
                break;

            case GameRoomProtocolType.Notice_FortressBuildAsk:
                Handle_GameRoomServer_Notice_FortressBuildAsk(ref _json);
                break;

            case GameRoomProtocolType.Notice_ReplyFortressBuildAsk_Build:
                Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Build(ref _json);
                break;

            case GameRoomProtocolType.Notice_ReplyFortressBuildAsk_Nothing:
                Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing(ref _json);
                break;

            case GameRoomProtocolType.Notice_UsingSkillAsk:
                Handle_GameRoomServer_Notice_UsingSkillAsk(ref _json);
                break;

            case GameRoomProtocolType.Notice_RollCombatDiceForCaptainCombatAsk:
                Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombatAsk(ref _json);
                break;

            case GameRoomProtocolType.Notice_RollCombatDiceForCaptainCombat:
                Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombat(ref _json);
                break;

            case GameRoomProtocolType.Notice_CaptainCombat:
                Handle_GameRoomServer_Notice_CaptainCombat(ref _json);
                break;

            case GameRoomProtocolType.Notice_FortressAttackInvader:
                Handle_GameRoomServer_Notice_FortressAttackInvader(ref _json);
                break;

            case GameRoomProtocolType.Notice_SiegeWarAsk:
                Handle_GameRoomServer_Notice_SiegeWarAsk(ref _json);
                break;

            case GameRoomProtocolType.Notice_ReplySiegeWarAsk_PayToll:
                Handle_GameRoomServer_Notice_ReplySiegeWarAsk_PayToll(ref _json);
                break;

            case GameRoomProtocolType.Notice_RollCombatDiceForSiegeWarAsk:
                Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWarAsk(ref _json);
                break;

            case GameRoomProtocolType.Notice_RollCombatDiceForSiegeWar:
                Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWar(ref _json);
                break;

            case GameRoomProtocolType.Notice_ReplySiegeWarAsk_Battle:
                Handle_GameRoomServer_Notice_ReplySiegeWarAsk_Battle(ref _json);
                break;

            case GameRoomProtocolType.Notice_RollCombatDiceForBossCombatAsk:
                Handle_GameRoomServer_Notice_RollCombatDiceForBossCombatAsk(ref _json);
                break;

            case GameRoomProtocolType.Notice_RollCombatDiceForBossCombat:
                Handle_GameRoomServer_Notice_RollCombatDiceForBossCombat(ref _json);
                break;

            case GameRoomProtocolType.Notice_BossCombat:
                Handle_GameRoomServer_Notice_BossCombat(ref _json);
                break;

            case GameRoomProtocolType.Response_UsingSkill:
                Handle_GameRoomServer_Response_UsingSkill(ref _json);
                break;

            case GameRoomProtocolType.Notice_UsingSkill:
                Handle_GameRoomServer_Notice_UsingSkill(ref _json);
                break;

            case GameRoomProtocolType.Response_UsingShipSkillAtOnce:
                Handle_GameRoomServer_Response_UsingShipSkillAtOnce(ref _json);
                break;

            case GameRoomProtocolType.Notice_WarpMovingAtOnce:
                Handle_GameRoomServer_Notice_WarpMovingAtOnce(ref _json);
                break;

            case GameRoomProtocolType.Notice_EndGame:
                Handle_GameRoomServer_Notice_EndGame(ref _json);
                break;
            case GameRoomProtocolType.Notice_GameResult:
                Handle_GameRoomServer_Notice_GameResult(ref _json);
                break;
            case GameRoomProtocolType.Response_Tutorial_Skip:
                Handle_GameRoomServer_Response_Tutorial_Skip(ref _json);
                break;
            // A protocol type with no case here is only logged in red (hex FF0000). No state
            // changes for it.
            default:
                Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.onlyOne, "FF0000");
                break;
        }
    }

    /// <summary>
    /// Sets the pattern most handlers follow: deserialize the body into its message class, then
    /// play the actor keyed by the message type name, with the parsed object as its data.
    /// </summary>
    void Handle_GameRoomServer_Notice_PrepareTurn( ref string _json )
    {
        Notice_PrepareTurn _res = JsonConvert.DeserializeObject<Notice_PrepareTurn>(_json);
        ActorManager.Instance.PlayActor<Notice_PrepareTurn>("Notice_PrepareTurn", _res);
    }

    void Handle_GameRoomServer_Notice_StartTurn( ref string _json )
    {
        Notice_StartTurn _res = JsonConvert.DeserializeObject<Notice_StartTurn>(_json);
        ActorManager.Instance.PlayActor<Notice_StartTurn>("Notice_StartTurn", _res);
    }

    /// <summary>
    /// Asks the server to roll the moving dice, passing the caller's gagebar value unchanged.
    /// </summary>
    public void RollMovingDice(int _gagebar)
    {
        Request_RollMovingDice   _send = new Request_RollMovingDice();
        // With bUseC false the c_1 and c_2 fields are left at their defaults.
        _send.bUseC = false;//Setting
        _send.gagebar = _gagebar;
        // Every outgoing message takes grid from the current match's rID. It takes uid from the
        // guest login response, not from the MyUserData uid that incoming notices are compared
        // against.
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Request_RollMovingDice, _send);
    }

    /// <summary>
    /// Same request as RollMovingDice, but with bUseC set to true and the two extra values sent as
    /// c_1 and c_2.
    /// </summary>
    public void RollMovingDiceCheat(int _gagebar,int _cheat1, int _cheat2)
    {
        Request_RollMovingDice _send = new Request_RollMovingDice();
        _send.bUseC = true;//Setting
        _send.c_1 = _cheat1;
        _send.c_2 = _cheat2;
        _send.gagebar = _gagebar;
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Request_RollMovingDice, _send);
    }

    void Handle_GameRoomServer_Notice_RollMovingDice( ref string _json )
    {
        // The game UI is hidden before the dice actor starts, so open panels are gone when the
        // roll plays.
        InGameManager.Instance.AllHide_UI();

        Notice_RollMovingDice _res = JsonConvert.DeserializeObject<Notice_RollMovingDice>(_json);
        ActorManager.Instance.PlayActor<Notice_RollMovingDice>("Notice_RollMovingDice", _res);
    }

    void Handle_GameRoomServer_Notice_RollMovingDiceByDoubleAsk( ref string _json )
    {
        Notice_RollMovingDiceByDoubleAsk _res = JsonConvert.DeserializeObject<Notice_RollMovingDiceByDoubleAsk>(_json);
        // Only the notice's owner readies the dice and shows the preview. Other players receive
        // the notice without any dice UI.
        if (_res.ownerUID == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.ReadyDiceMy();
            InGameManager.Instance.SetDicePreviewMy();
        }
        // This check is separate from the owner check. The roll button is highlighted only when
        // the notice carries a tuto block and a tutorial object exists; either null skips it.
        if ( _res.tuto != null && null != GameGUIManager.Instance.tutorial)
        {
            GameGUIManager.Instance.tutorial.SetTutorialOn(GameGUIManager.Instance.roll.btRoll.gameObject, Util.FindChildRecursive(GameGUIManager.Instance.roll.btRoll.gameObject, "Sprite_Roll_Bg"), null);
        }
    }

    void Handle_GameRoomServer_Notice_WarpAsk( ref string _json )
    {
        Notice_WarpAsk _res = JsonConvert.DeserializeObject<Notice_WarpAsk>(_json);
        // Warp prompts for another player are logged and dropped, so only the asked player reaches
        // the warp actor.
        if (_res.who != MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            Util.Log(string.Format("Handle_GameRoomServer_Notice_WarpAsk : Other ID"), LogOption.onlyOne, "FF0000");
            return;
        }
        ActorManager.Instance.PlayActor<Notice_WarpAsk>("Notice_WarpAsk", _res);
    }

    /// <summary>
    /// Answers a warp prompt with the chosen destination tile index in dest.
    /// </summary>
    public void Reply_WarpAsk(int _destTile)
    {
        Reply_WarpAsk   _send = new Reply_WarpAsk();
        _send.dest = _destTile;
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_WarpAsk, _send);
    }
    
    void Handle_GameRoomServer_Notice_WarpMoving(ref string _json)
    {
        Notice_WarpMoving _res = JsonConvert.DeserializeObject<Notice_WarpMoving>(_json);
        ActorManager.Instance.PlayActor<Notice_WarpMoving>("Notice_WarpMoving", _res);
    }

    /// <summary>
    /// Acknowledges a warp move by echoing the notice's nSeq, so the reply points to that exact
    /// notice. The caller must pass the notice it received.
    /// </summary>
    public void Ack_Notice_WarpMoving(Notice_WarpMoving _notice)
    {
        Ack_NoticeRead _send = new Ack_NoticeRead();
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        _send.nSeq = _notice.nSeq;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, _send);
    }

    void Handle_GameRoomServer_Notice_FortressBuildAsk( ref string _json )
    {
        Notice_FortressBuildAsk _res = JsonConvert.DeserializeObject<Notice_FortressBuildAsk>(_json);
        // A build offer skips the actor system and goes straight to InGameManager's tile purchase
        // flow.
        InGameManager.Instance.ReadyTilePurchase(_res);
    }

    /// <summary>
    /// Sends the build choice: true means build, false means decline. The server's answer comes
    /// back as the Build or Nothing notice handled below.
    /// </summary>
    public void Reply_FortressBuildAsk( bool _bBuild )
    {
        Reply_FortressBuildAsk  _send = new Reply_FortressBuildAsk();
        _send.bBuild = _bBuild;
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_FortressBuildAsk, _send);
    }

    void Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Build( ref string _json )
    {
        Notice_ReplyFortressBuildAsk_Build _res = JsonConvert.DeserializeObject<Notice_ReplyFortressBuildAsk_Build>(_json);
        ActorManager.Instance.PlayActor<Notice_ReplyFortressBuildAsk_Build>("Notice_ReplyFortressBuildAsk_Build", _res);
    }

    void Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing( ref string _json )
    {
        Util.Log(string.Format("Handle_GameRoomServer_Notice_ReplyFortressBuildAsk_Nothing"), "0000FF");
        Notice_ReplyFortressBuildAsk_Nothing _res = JsonConvert.DeserializeObject<Notice_ReplyFortressBuildAsk_Nothing>(_json);
    }

    #region UsingSkillAsk
    /// <summary>
    /// A skill offer is only played as an actor here. The player's choice goes out later through
    /// Request_UsingSkill.
    /// </summary>
    void Handle_GameRoomServer_Notice_UsingSkillAsk(ref string _json)
    {
        Notice_UsingSkillAsk _res = JsonConvert.DeserializeObject<Notice_UsingSkillAsk>(_json);
        ActorManager.Instance.PlayActor<Notice_UsingSkillAsk>("Notice_UsingSkillAsk", _res);
    }
    #endregion

    #region Capncla
    /// <summary>
    /// Captain combat runs in three steps: this ask, the roll notice, and the CaptainCombat
    /// outcome. Each step is played by its own actor in arrival order.
    /// </summary>
    void Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombatAsk(ref string _json)
    {
        Notice_RollCombatDiceForCaptainCombatAsk _res = JsonConvert.DeserializeObject<Notice_RollCombatDiceForCaptainCombatAsk>(_json);
        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForCaptainCombatAsk>("Notice_RollCombatDiceForCaptainCombatAsk", _res);
    }

    /// <summary>
    /// Answers the captain combat roll prompt with the gagebar value, sent unchanged.
    /// </summary>
    public void Reply_RollCombatDiceForCaptainCombat(int _gagebar)
    {
        Reply_RollCombatDiceForCaptainCombat _send = new Reply_RollCombatDiceForCaptainCombat();
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        _send.gagebar = _gagebar;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForCaptainCombat, _send);
    }

    void Handle_GameRoomServer_Notice_RollCombatDiceForCaptainCombat(ref string _json)
    {
        Notice_RollCombatDiceForCaptainCombat _res = JsonConvert.DeserializeObject<Notice_RollCombatDiceForCaptainCombat>(_json);

        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForCaptainCombat>("Notice_RollCombatDiceForCaptainCombat", _res);
    }

    void Handle_GameRoomServer_Notice_CaptainCombat(ref string _json)
    {
        Notice_CaptainCombat _res = JsonConvert.DeserializeObject<Notice_CaptainCombat>(_json);

        ActorManager.Instance.PlayActor<Notice_CaptainCombat>("Notice_CaptainCombat", _res);
    }

    #endregion

    #region FortressAttackInvader
    /// <summary>
    /// The fortress attack notice is shown only through its actor. This class sends no reply for
    /// it.
    /// </summary>
    void Handle_GameRoomServer_Notice_FortressAttackInvader(ref string _json)
    {
        Notice_FortressAttackInvader _res = JsonConvert.DeserializeObject<Notice_FortressAttackInvader>(_json);

        ActorManager.Instance.PlayActor<Notice_FortressAttackInvader>("Notice_FortressAttackInvader", _res);
    }
    #endregion

    #region SiegeWar
    /// <summary>
    /// A siege offer goes to InGameManager.TileFightAsk. The player's choice comes back here
    /// through Reply_SiegeWarAsk.
    /// </summary>
    void Handle_GameRoomServer_Notice_SiegeWarAsk(ref string _json)
    {
        Notice_SiegeWarAsk _res = JsonConvert.DeserializeObject<Notice_SiegeWarAsk>(_json);

        InGameManager.Instance.TileFightAsk(_res);
    }

    /// <summary>
    /// Turns the bool into the protocol's decision: true sends battle and false sends payToll. So
    /// Reply_SiegeWarAsk(false) asks to pay the toll instead of fighting.
    /// </summary>
    public void Reply_SiegeWarAsk(bool _battle)
    {
        Reply_SiegeWarAsk   _send = new Reply_SiegeWarAsk();
        if (_battle)
        {
            _send.decision = DLL_Common.Protocol.GameRoom.Reply_SiegeWarAsk.Decision.battle;
        }
        else
        {
            _send.decision = DLL_Common.Protocol.GameRoom.Reply_SiegeWarAsk.Decision.payToll;
        }
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_SiegeWarAsk, _send);
    }

    /// <summary>
    /// Paying the toll is handled by InGameManager rather than an actor.
    /// Ack_Notice_ReplySiegeWarAsk_PayToll can then confirm the notice.
    /// </summary>
    void Handle_GameRoomServer_Notice_ReplySiegeWarAsk_PayToll(ref string _json)
    {
        Notice_ReplySiegeWarAsk_PayToll _res = JsonConvert.DeserializeObject<Notice_ReplySiegeWarAsk_PayToll>(_json);

        InGameManager.Instance.TileFightPayToll(_res);
    }

    /// <summary>
    /// Confirms a toll notice the same way as the warp acknowledgment, by echoing its nSeq in an
    /// Ack_NoticeRead.
    /// </summary>
    public void Ack_Notice_ReplySiegeWarAsk_PayToll(Notice_ReplySiegeWarAsk_PayToll _notice)
    {
        Ack_NoticeRead _send = new Ack_NoticeRead();
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        _send.nSeq = _notice.nSeq;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Ack_NoticeRead, _send);
    }

    void Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWarAsk(ref string _json)
    {
        Notice_RollCombatDiceForSiegeWarAsk _res = JsonConvert.DeserializeObject<Notice_RollCombatDiceForSiegeWarAsk>(_json);
        // Skill range markers and pending buttons are cleared before the combat dice prompt, so a
        // half-finished skill or button choice does not stay on screen.
        GameGUIManager.Instance.SetSkillRangeOff();
        GameGUIManager.Instance.AllButtonCancle();

        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForSiegeWarAsk>("Notice_RollCombatDiceForSiegeWarAsk", _res);
    }

    /// <summary>
    /// Answers the siege combat roll prompt with the gagebar value, sent unchanged.
    /// </summary>
    public void Reply_RollCombatDiceForSiegeWar(int _gagebar)
    {
        Reply_RollCombatDiceForSiegeWar _send = new Reply_RollCombatDiceForSiegeWar();
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        _send.gagebar = _gagebar;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForSiegeWar, _send);
    }

    void Handle_GameRoomServer_Notice_RollCombatDiceForSiegeWar(ref string _json)
    {
        Notice_RollCombatDiceForSiegeWar _res = JsonConvert.DeserializeObject<Notice_RollCombatDiceForSiegeWar>(_json);

        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForSiegeWar>("Notice_RollCombatDiceForSiegeWar", _res);
    }
    /// <summary>
    /// The battle choice is confirmed through its actor. The combat dice then arrive through the
    /// siege roll notices above.
    /// </summary>
    void Handle_GameRoomServer_Notice_ReplySiegeWarAsk_Battle(ref string _json)
    {
        Notice_ReplySiegeWarAsk_Battle _res = JsonConvert.DeserializeObject<Notice_ReplySiegeWarAsk_Battle>(_json);

        ActorManager.Instance.PlayActor<Notice_ReplySiegeWarAsk_Battle>("Notice_ReplySiegeWarAsk_Battle", _res);
    }
    #endregion

    #region BossCombat
    void Handle_GameRoomServer_Notice_RollCombatDiceForBossCombatAsk(ref string _json)
    {
        Notice_RollCombatDiceForBossCombatAsk _res = JsonConvert.DeserializeObject<Notice_RollCombatDiceForBossCombatAsk>(_json);
        // Same clearing as for a siege roll, done before the boss combat prompt is played.
        GameGUIManager.Instance.SetSkillRangeOff();
        GameGUIManager.Instance.AllButtonCancle();

        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForBossCombatAsk>("Notice_RollCombatDiceForBossCombatAsk", _res);
    }

    /// <summary>
    /// Answers the boss combat roll prompt with the gagebar value, sent unchanged.
    /// </summary>
    public void Reply_RollCombatDiceForBossCombat(int _gagebar)
    {
        Reply_RollCombatDiceForBossCombat _send = new Reply_RollCombatDiceForBossCombat();
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        _send.gagebar = _gagebar;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Reply_RollCombatDiceForBossCombat, _send);
    }

    void Handle_GameRoomServer_Notice_RollCombatDiceForBossCombat(ref string _json)
    {
        Notice_RollCombatDiceForBossCombat _res = JsonConvert.DeserializeObject<Notice_RollCombatDiceForBossCombat>(_json);

        ActorManager.Instance.PlayActor<Notice_RollCombatDiceForBossCombat>("Notice_RollCombatDiceForBossCombat", _res);
    }
    void Handle_GameRoomServer_Notice_BossCombat(ref string _json)
    {
        Notice_BossCombat _res = JsonConvert.DeserializeObject<Notice_BossCombat>(_json);

        ActorManager.Instance.PlayActor<Notice_BossCombat>("Notice_BossCombat", _res);
    }
    #endregion 

    #region UsingSkill
    /// <summary>
    /// Asks to use a skill. The RewardType goes out as category and the 64-bit id as sidx. The
    /// effect is played when Notice_UsingSkill arrives.
    /// </summary>
    public void Request_UsingSkill(RewardType _type, guid sid)
    {
        Request_UsingSkill _send = new Request_UsingSkill();
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        _send.category = _type;
        _send.sidx = sid;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Request_UsingSkill, _send);
    }

    void Handle_GameRoomServer_Response_UsingSkill(ref string _json)
    {
        Response_UsingSkill _res = JsonConvert.DeserializeObject<Response_UsingSkill>(_json);
    }

    void Handle_GameRoomServer_Notice_UsingSkill( ref string _json )
    {
        Notice_UsingSkill _res = JsonConvert.DeserializeObject<Notice_UsingSkill>(_json);
        ActorManager.Instance.PlayActor<Notice_UsingSkill>("Notice_UsingSkill", _res);
    }
    #endregion 


    #region UsingShipSkillAtOnce
    /// <summary>
    /// Asks to use a ship skill right away. The _seq argument is sent in the dest field, and the
    /// movement is played from Notice_WarpMovingAtOnce.
    /// </summary>
    public void Request_UsingShipSkillAtOnce(guid _sid, int _seq)
    {
        Request_UsingShipSkillAtOnce _send = new Request_UsingShipSkillAtOnce();
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        _send.sidx = _sid;
        _send.dest = _seq;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Request_UsingShipSkillAtOnce, _send);
    }

    void Handle_GameRoomServer_Response_UsingShipSkillAtOnce(ref string _json)
    {
        Response_UsingShipSkillAtOnce _res = JsonConvert.DeserializeObject<Response_UsingShipSkillAtOnce>(_json);
    }

    void Handle_GameRoomServer_Notice_WarpMovingAtOnce(ref string _json)
    {
        Notice_WarpMovingAtOnce _res = JsonConvert.DeserializeObject<Notice_WarpMovingAtOnce>(_json);
        ActorManager.Instance.PlayActor<Notice_WarpMovingAtOnce>("Notice_WarpMovingAtOnce", _res);
    }
    #endregion 

    #region EndGame
    /// <summary>
    /// The end of the match is played as an actor. Reward data arrives separately in
    /// Notice_GameResult.
    /// </summary>
    void Handle_GameRoomServer_Notice_EndGame( ref string _json )
    {
        Notice_EndGame _res = JsonConvert.DeserializeObject<Notice_EndGame>(_json);
        ActorManager.Instance.PlayActor<Notice_EndGame>("Notice_EndGame", _res);
    }
    #endregion

    #region GameResult
    /// <summary>
    /// Copies the match result into MyUserData first and plays the result actor last. Anything the
    /// actor reads from MyUserData therefore already reflects this match.
    /// </summary>
    void Handle_GameRoomServer_Notice_GameResult(ref string _json)
    {
        Notice_GameResult _res = JsonConvert.DeserializeObject<Notice_GameResult>(_json);

        // bbupgrade holds the new bbid only when chgGrade is positive, and 0 otherwise. For
        // example chgGrade 1 with bbid 7 stores 7, while chgGrade 0 or -1 stores 0.
        if (_res.chgGrade > 0)
        {
            MonoSingleton<MyUserData>.instance.bbupgrade = _res.rankGameSummary.bbid;
        }

        else
        {
            MonoSingleton<MyUserData>.instance.bbupgrade = 0;
        }

        // clupgrade follows the same rule. A positive league_upgrade stores
        // leagueSummary.lg_grade, and anything else stores 0.
        if (_res.league_upgrade > 0)
        {
            MonoSingleton<MyUserData>.instance.clupgrade = _res.leagueSummary.lg_grade;
        }

        else
        {
            MonoSingleton<MyUserData>.instance.clupgrade = 0;
        }

        // The stored medals are replaced by a clone, so the bonus additions below change the
        // stored copy and not the notice's object. The clone has to come first, or it would
        // overwrite the added bonuses.
        if (_res.medalinfo != null)
        {
            MonoSingleton<MyUserData>.instance.srvMedal = null;
            MonoSingleton<MyUserData>.instance.srvMedal = UtilEX.Clone(_res.medalinfo);
        }

        // Each bonus node adds its value to one medal counter chosen by type. Nodes of the same
        // type add up, so Combo 2 and Combo 1 raise combo by 3. A type other than the three listed
        // changes nothing. Without a medalinfo, the bonuses go onto the medals already stored.
        if (_res.mdice_bonus != null)
        {
            foreach (MoveDiceBonus.BonusNode node in _res.mdice_bonus.list)
            {
                if (node.type == RewardType.Reward_Medal_Boss)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.takenBossMedals += node.value;
                }
                if (node.type == RewardType.Reward_Medal_Combo)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.combo += node.value;
                }
                if (node.type == RewardType.Reward_Medal_Ko)
                {
                    MonoSingleton<MyUserData>.instance.srvMedal.ko += node.value;
                }
            }
        }

        // Each summary is replaced by the notice's object only when one is sent. A missing summary
        // leaves the stored one as it was.
        if (_res.rankGameSummary != null)
        {
            MonoSingleton<MyUserData>.instance.srvData.rankGameSummary = _res.rankGameSummary;
        }

        if (_res.leagueSummary != null)
        {
            MonoSingleton<MyUserData>.instance.srvData.leagueSummary = _res.leagueSummary;
        }

        // Gold and gems are synced one at a time. A pack that carries only GOLD leaves the stored
        // GEM untouched.
        if (_res.synch_fcPack != null)
        {
            if (_res.synch_fcPack.GOLD != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.fcPack.GOLD = _res.synch_fcPack.GOLD;
            }

            if (_res.synch_fcPack.GEM != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.fcPack.GEM = _res.synch_fcPack.GEM;
            }
        }

        // freeBC and gpBC are also replaced one at a time, and only when present. An absent BCC
        // block changes neither.
        if (_res.BCC != null)
        {
            if (_res.BCC.freeBC != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.BCC.freeBC = _res.BCC.freeBC;
            }

            if (_res.BCC.gpBC != null)
            {
                MonoSingleton<MyUserData>.instance.srvData.BCC.gpBC = _res.BCC.gpBC;
            }
        }

        ActorManager.Instance.PlayActor<Notice_GameResult>("Notice_GameResult", _res);
    }
    #endregion

    #region Response_Tutorial_Skip
    /// <summary>
    /// Asks the server to skip the tutorial game. The outcome is handled in
    /// Handle_GameRoomServer_Response_Tutorial_Skip.
    /// </summary>
    public void Request_Tutorial_Skip()
    {
        Debug.Log("Request_Tutorial_Skip");
        Request_Tutorial_Skip _send = new Request_Tutorial_Skip();
        _send.grid = MonoSingleton<WebSocketGameManager>.instance.gamematch.rID;
        _send.uid = MonoSingleton<MessageManager>.instance.guestLogInResponse.uId;
        MonoSingleton<WebSocketGameManager>.instance.SendBinData(GameRoomProtocolType.Request_Tutorial_Skip, _send);
    }

    /// <summary>
    /// On the skip reply, the current round is recorded as an attribute, a custom log named after
    /// the tutorial step is sent, and the result screen is closed.
    /// </summary>
    void Handle_GameRoomServer_Response_Tutorial_Skip(ref string _json)
    {
        Response_Tutorial_Skip _res = JsonConvert.DeserializeObject<Response_Tutorial_Skip>(_json);
        MonoSingleton<FabricManager>.instance.SetAttributes("round", GameGUIManager.Instance.round);
        // The event name includes the current tutorial step, so step 3 logs "Tutorial_Game3_Skip".
        MonoSingleton<FabricManager>.instance.FabricAnswerCustomLog(string.Format("Tutorial_Game{0}_Skip", GameGUIManager.Instance.tutorial.tutoStep));
        InGameManager.Instance.CloseGameResult();
    }
    #endregion
}

/*
 * Game room state used while joining and getting ready. JoinGame connects with the match's rCntIf.
 * Open reports the connection to WebSocketGameManager. Request_ReadyGame sends the room rID and
 * the guest uId. Incoming notices are deserialized from JSON and passed to ActorManager under
 * their type name, join and ready responses are ignored, and any other type is logged as an error.
 */
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;

/// <summary>
/// 게임방에 접속해 입장과 준비를 주고받는 상태. 첫 턴이 오면 Actor_Notice_StartTurn 이 내 턴이나 상대 턴으로 바꾼다.
/// </summary>
public class WebSocketGameStateReady : WebSocketGameState
{
    private static volatile WebSocketGameStateReady instance;

    private WebSocketGameStateReady() { }

    public static WebSocketGameStateReady Instance
    {
        get
        {
            // Created on first access. The private constructor leaves this property as the only
            // way to get an instance.
            if (instance == null)
            {
                instance = new WebSocketGameStateReady();
            }

            return instance;
        }
    }

    // 접속이 열리면 (OnOpen) 방에 입장한다.
    public override void Open()
    {
        WebSocketGameManager.instance.Handle_GameRoomServer_Success_Connect();
    }

    public override void Close() { }

    public void JoinGame()
    {
        WebSocketGameManager.instance.Connect(WebSocketGameManager.instance.gamematch.rCntIf);
    }

    public void Request_ReadyGame()
    {
        Request_ReadyGame _send = new Request_ReadyGame();
        _send.grid = WebSocketGameManager.instance.gamematch.rID;
        _send.uid = MessageManager.instance.guestLogInResponse.uId;
        WebSocketGameManager.instance.SendBinData(GameRoomProtocolType.Request_ReadyGame, _send);
    }

    public override void BinaryReceived(GameRoomProtocolType _type, string _json)
    {
        switch (_type)
        {
            case GameRoomProtocolType.Response_JoinGame:
            case GameRoomProtocolType.Response_ReadyGame:
                // These replies carry nothing to act on here; the notices that follow drive the
                // flow.
                break;
            case GameRoomProtocolType.Notice_BeReadyGame:
                ActorManager.Instance.PlayActor<Notice_BeReadyGame>("Notice_BeReadyGame", JsonConvert.DeserializeObject<Notice_BeReadyGame>(_json));
                break;
            case GameRoomProtocolType.Notice_StartGame:
                ActorManager.Instance.PlayActor<Notice_StartGame>("Notice_StartGame", JsonConvert.DeserializeObject<Notice_StartGame>(_json));
                break;
            case GameRoomProtocolType.Notice_PrepareTurn:
                ActorManager.Instance.PlayActor<Notice_PrepareTurn>("Notice_PrepareTurn", JsonConvert.DeserializeObject<Notice_PrepareTurn>(_json));
                break;
            case GameRoomProtocolType.Notice_StartTurn:
                ActorManager.Instance.PlayActor<Notice_StartTurn>("Notice_StartTurn", JsonConvert.DeserializeObject<Notice_StartTurn>(_json));
                break;
            default:
                // Types that don't belong to this state are logged and dropped.
                Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.error);
                break;
        }
    }
}

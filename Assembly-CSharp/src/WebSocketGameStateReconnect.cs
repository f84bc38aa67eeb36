using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json;

/// <summary>
/// 게임방 소켓이 다시 열리는 동안의 상태. 다시 열리면 방에 재입장하고, 응답으로 판을 다시 세운다.
/// </summary>
public class WebSocketGameStateReconnect : WebSocketGameState
{
    private static volatile WebSocketGameStateReconnect instance;

    private WebSocketGameStateReconnect() { }

    public static WebSocketGameStateReconnect Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WebSocketGameStateReconnect();
            }

            return instance;
        }
    }

    public override void Open() { }
    public override void Close() { }

    public void Request_ReJoinGame()
    {
        Request_ReJoinGame _send = new Request_ReJoinGame();
        _send.grid = WebSocketGameManager.instance.gamematch.rID;
        _send.uid = MessageManager.instance.guestLogInResponse.uId;
        WebSocketGameManager.instance.SendBinData(GameRoomProtocolType.Request_ReJoinGame, _send);
    }

    // 판을 다시 세운 뒤에는 다음 턴 알림을 Ready 가 받아 턴 상태로 넘긴다 (Ready 의 Open 은 부르지 않는다).
    public override void BinaryReceived(GameRoomProtocolType _type, string _json)
    {
        switch (_type)
        {
            case GameRoomProtocolType.Response_ReJoinGame:
                InGameManager.Instance.ReconnectGame(JsonConvert.DeserializeObject<Response_ReJoinGame>(_json));
                WebSocketGameManager.instance.state = WebSocketGameStateReady.Instance;
                break;
            default:
                Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.error);
                break;
        }
    }
}

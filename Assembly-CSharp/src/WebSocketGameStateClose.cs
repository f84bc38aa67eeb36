/*
 * The idle state used when no game connection is wanted. It has one lazily created shared
 * Instance, its Open and Close do nothing, and each message handed to it is only logged as
 * unmatched and so is dropped.
 */
using DLL_Common.Protocol.GameRoom;

public class WebSocketGameStateClose : WebSocketGameState
{
    private static volatile WebSocketGameStateClose instance;

    private WebSocketGameStateClose() { }

    public static WebSocketGameStateClose Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new WebSocketGameStateClose();
            }

            return instance;
        }
    }

    public override void Open() { }
    public override void Close() { }

    public override void BinaryReceived(GameRoomProtocolType _type, string _json)
    {
        Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.error);
    }
}

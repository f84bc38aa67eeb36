/*
 * Base for the connection states. Each hook does nothing by default, and ChangeState forwards to
 * the manager, which stores the new state and calls its Open.
 */
using DLL_Common.Protocol.GameRoom;

public class WebSocketGameState
{
    public WebSocketGameState() { }

    public virtual void Open() { }
    public virtual void Close() { }
    public virtual void BinaryReceived(GameRoomProtocolType _type, string _json) { }
    public virtual void ChangeState(WebSocketGameState _state)
    {
        WebSocketGameManager.instance.ChangeState(_state);
    }
}

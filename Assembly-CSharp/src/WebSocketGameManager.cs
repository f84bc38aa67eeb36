/*
 * Runs the game-room connection over a WebSocket. Connect and ReConnect open the socket and wire
 * its callbacks, SendBinData frames outgoing requests, and OnBinaryReceived unpacks incoming
 * frames. Error frames are handled at once; all others are queued and handed one per FixedUpdate
 * to the current WebSocketGameState, whose subclasses decide what each protocol type does and
 * switch states through ChangeState. In any state other than Close, a close, an error or an IP or
 * reachability change drops the socket reference, and the next Update calls ReConnect. Disconnect
 * sets the Close state first so that Update stops reconnecting.
 */
using BestHTTP.WebSocket;
using DLL_Common.Protocol;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class WebSocketGameManager : MonoSingleton< WebSocketGameManager >
{
    // 접속 정보
    private WebSocket               webSocket       = null;
    public string                   address         = string.Empty;
    /// <summary>
    /// The IP address and reachability recorded when the socket opened; CheckIPAddress compares the
    /// live values against them every second.
    /// </summary>
    private string                  m_ip = string.Empty;
    private NetworkReachability     m_netreachstat;


    // 현재 상태
    public  WebSocketGameState      state           = null;
    /// <summary>
    /// True while a CheckAlive run waits out its 5 s, so Update does not start another keep-alive
    /// every frame.
    /// </summary>
    private bool                    holdCheckAlive;
    /// <summary>
    /// Match info whose rID is the room id sent with join and keep-alive requests; it must be set
    /// before those requests run.
    /// </summary>
    public  Notice_GameMatch        gamematch;
    public  bool                    isTutorial      = false;
    private DateTime                re_time;

    // 수신 처리 큐
    protected Queue<KeyValuePair<DLL_Common.Protocol.GameRoom.GameRoomProtocolType, string>> invoke_queue = new Queue<KeyValuePair<DLL_Common.Protocol.GameRoom.GameRoomProtocolType, string>>();

    public override void Awake()
    {
        base.Awake();
        // The manager starts in the Close state, so Update does nothing until a state change
        // elsewhere.
        state = WebSocketGameStateClose.Instance;
        invoke_queue.Clear();
    }

    public void Connect(string _url)
    {
        address = string.Format("ws://{0}/", _url);

        if (webSocket == null)
            webSocket = new BestHTTP.WebSocket.WebSocket(new Uri(address));

        // Clearing the callbacks first means each handler is attached exactly once, even when the
        // same socket object is reused.
        webSocket.OnOpen = null;
        webSocket.OnBinary = null;
        webSocket.OnClosed = null;
        webSocket.OnError = null;

        if (webSocket.OnOpen == null)
            webSocket.OnOpen += OnOpen;

        if (webSocket.OnBinary == null)
            webSocket.OnBinary += OnBinaryReceived;

        if (webSocket.OnClosed == null)
            webSocket.OnClosed += OnClosed;

        if (webSocket.OnError == null)
            webSocket.OnError += OnError;

        if (!webSocket.IsOpen)
            webSocket.Open();
    }

    private void ReConnect()
    {
        // Entering the Reconnect state first calls its Open, and it makes Update skip its not-open
        // check while the new socket is still connecting.
        ChangeState(WebSocketGameStateReconnect.Instance);

        if (webSocket == null)
            webSocket = new BestHTTP.WebSocket.WebSocket(new Uri(address));

        webSocket.OnOpen = null;
        webSocket.OnBinary = null;
        webSocket.OnClosed = null;
        webSocket.OnError = null;

        // OnReOpen takes the place of OnOpen, so a reopened socket asks to rejoin the game instead
        // of moving to the Ready state.
        if (webSocket.OnOpen == null)
            webSocket.OnOpen += OnReOpen;

        if (webSocket.OnBinary == null)
            webSocket.OnBinary += OnBinaryReceived;

        if (webSocket.OnClosed == null)
            webSocket.OnClosed += OnClosed;

        if (webSocket.OnError == null)
            webSocket.OnError += OnError;

        Util.Log(string.Format("webSocket.IsOpen1 : {0}", webSocket.IsOpen), LogOption.error);
        if (!webSocket.IsOpen)
        {
            Util.Log(string.Format("webSocket.IsOpen2 : {0}", webSocket.IsOpen), LogOption.error);
            webSocket.Open();
            Util.Log(string.Format("webSocket.IsOpen3 : {0}", webSocket.IsOpen), LogOption.error);
        }
    }

    public void Disconnect()
    {
        // The state is set to Close before the socket is dropped; otherwise the next Update would
        // find a null socket and reconnect.
        state = WebSocketGameStateClose.Instance;

        if (webSocket != null)
            webSocket.Close();

        webSocket = null;
    }

    void OnDestroy()
    {
        if (webSocket != null)
            webSocket.Close();
    }

    void OnOpen(BestHTTP.WebSocket.WebSocket ws)
    {
        // The IP and reachability read here are the baseline that CheckIPAddress watches for
        // change.
        m_ip = Network.player.ipAddress;
        m_netreachstat = Application.internetReachability;

        re_time = DateTime.Now;

        Util.Log(string.Format("[성공] 게임 서버 접속"), "52CC29");

        ChangeState(WebSocketGameStateReady.Instance);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Stopping before starting keeps a single polling coroutine across repeated opens; the
            // polling runs only on iPhone.
            StopCoroutine("CheckIPAddress");
            StartCoroutine("CheckIPAddress");
        }
    }

    void OnReOpen(BestHTTP.WebSocket.WebSocket ws)
    {
        // A reopen refreshes only the IP baseline; the reachability baseline keeps its earlier
        // value.
        m_ip = Network.player.ipAddress;

        Util.Log(string.Format("[성공] 게임 서버 재접속"), "52CC29");

        WebSocketGameStateReconnect.Instance.Request_ReJoinGame();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StopCoroutine("CheckIPAddress");
            StartCoroutine("CheckIPAddress");
        }
    }

    /// <summary>
    /// Polls once a second. A changed IP or reachability closes the socket and drops it, and the
    /// new value becomes the baseline; Update then calls ReConnect while the state is not Close.
    /// </summary>
    private IEnumerator CheckIPAddress()
    {
        while (true)
        {
            if (m_ip != Network.player.ipAddress)
            {
                if (webSocket != null)
                    webSocket.Close();

                webSocket = null;

                m_ip = Network.player.ipAddress;

                Util.Log(m_ip, LogOption.error, "00FFFF");

                Util.Log(m_netreachstat.ToString(), LogOption.error, "00FFFF");
            }
            if (m_netreachstat != Application.internetReachability)
            {
                if (webSocket != null)
                    webSocket.Close();

                webSocket = null;

                m_netreachstat = Application.internetReachability;

                Util.Log(m_ip, LogOption.error, "00FFFF");

                Util.Log(m_netreachstat.ToString(), LogOption.error, "00FFFF");
            }

            yield return Util.GetWaitForSeconds(1);
        }
    }

    public bool IsMyTurn()
    {
        // States are compared by reference, which works because each state type has one shared
        // Instance.
        return state == WebSocketGameStateTurnMy.Instance;
    }

    public bool IsReconnect()
    {
        return state == WebSocketGameStateReconnect.Instance;
    }

    /// <summary>
    /// Frame layout: bytes 0-3 hold the packet number and bytes 4-7 the protocol type, both Int32
    /// in the machine's byte order, and the encoded JSON body starts at byte 8. E.g. a 20-byte
    /// frame has a 12-byte body. A frame shorter than 8 bytes makes BitConverter throw.
    /// </summary>
    void OnBinaryReceived(BestHTTP.WebSocket.WebSocket ws, byte[] data)
    {
        // 패킷 번호
        int packetNum = BitConverter.ToInt32(data, 0);

        // 프로토콜 타입
        int type = BitConverter.ToInt32(data, 4);

        // 프로토콜 내용
        string json = Encoding.UTF8.GetString(data, 8, data.Length - 8);
        json = DLL_Common.Protocol.Base64Hepler.Decoding(json);

        if (GameManager.instance.logger)
        {
            Util.Log("<" + packetNum.ToString() + ">" + ((DLL_Common.Protocol.GameRoom.GameRoomProtocolType)type).ToString() + " : " + this.state.ToString(), LogOption.error, "52CC29");
            Util.Log(json, LogOption.log, "52CC29");
        }

        // 오류 처리
        if (type == 1)
        {
            // Type 1 carries a CommonErrorResponse and is handled right away without being queued.
            // A missing room or an expired session shows the return popup, and any other code goes
            // to InGameManager as a skill failure.
            CommonErrorResponse resCommonError = JsonConvert.DeserializeObject<CommonErrorResponse>(json);
            if (resCommonError.rt == (int)DLL_Common.Enums.ErrorCode.NoSuchGameRoom)
            {
                NoExistGameRoom();
            }
            else if (resCommonError.rt == (int)DLL_Common.Enums.ErrorCode.ExpireSession)
            {
                NoExistGameRoom();
            }
            else
            {
                InGameManager.Instance.OnCanNotUseSkill(resCommonError.rt);
            }

            return;
        }

        // Other frames are queued under a lock and reach the current state later, from
        // FixedUpdate.
        lock (invoke_queue)
        {
            invoke_queue.Enqueue(new KeyValuePair<DLL_Common.Protocol.GameRoom.GameRoomProtocolType, string>((DLL_Common.Protocol.GameRoom.GameRoomProtocolType)type, json));
        }
    }

    #region 방에 없을 때 제일 처음 화면으로 이동
    /// <summary>
    /// Shows a popup whose confirm button leads to InGameManager.CloseGameResult.
    /// </summary>
    private void NoExistGameRoom()
    {
        DeleGenericOneParam<int>    _dele_onefunc   = new DeleGenericOneParam<int>(ConfirmCloseInGame);

        PageManager.Instance.OpenPageParamDele("Popup_Common0", Util.GetCaption("e_5"), _dele_onefunc);
        PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_all_133"), SendMessageOptions.DontRequireReceiver);
    }

    private void ConfirmCloseInGame(int _value)
    {
        InGameManager.Instance.CloseGameResult();
    }
    #endregion

    public int SendBinData(int reqtype, object param)
    {
        if (GameManager.instance.logger)
        {
            Util.Log(param.ToString(), LogOption.error, "00FFFF");
        }
        
        // The buffer is 20 488 bytes: an 8-byte header plus up to 20 480 body bytes. Only 8 +
        // body.Length bytes are sent, and a body longer than 20 480 bytes makes CopyTo throw.
        byte[] data = new byte[1024 * 20 + 8];

        // 데이터 직렬화
        string json = JsonConvert.SerializeObject(param);
        json = DLL_Common.Protocol.Base64Hepler.Encoding(json);
        byte[] body = Encoding.UTF8.GetBytes(json);


        // 메시지 추가
        BitConverter.GetBytes(1).CopyTo(data, 0);
        // The packet-number slot is filled with the constant 1, and the type goes at byte 4,
        // matching the layout that OnBinaryReceived reads.
        BitConverter.GetBytes(reqtype).CopyTo(data, 4);
        body.CopyTo(data, 8);


        // With no socket the message is dropped without notice; the return value is 0 in both
        // cases.
        if (webSocket != null)
            webSocket.Send(data, 0, (ulong)(8 + body.Length));

        return 0;
    }

    public int SendBinData(DLL_Common.Protocol.GameRoom.GameRoomProtocolType reqtype, object param)
    {
        return SendBinData((int)reqtype, param);
    }

    void OnClosed(BestHTTP.WebSocket.WebSocket ws, UInt16 code, string message)
    {
        Util.Log(string.Format("OnClosed : {0}", message), LogOption.error, "00FFFF");
        // Only the current socket is dropped, so a close event from an older socket object leaves
        // a newer one in place. A null socket in a non-Close state makes the next Update
        // reconnect.
        if (webSocket == ws)
            webSocket = null;
    }

    void OnError(BestHTTP.WebSocket.WebSocket ws, Exception ex)
    {
        string errorMsg = string.Empty;
        // The HTTP status is added to the log only when the failed request got a response.
        if (ws.InternalRequest.Response != null)
            errorMsg = string.Format("Status Code from Server: {0} and Message: {1}",
                                        ws.InternalRequest.Response.StatusCode,
                                        ws.InternalRequest.Response.Message);

        Util.Log(string.Format("-An error occured: {0}\n",
                                        (ex != null ? ex.Message : "Unknown Error " + errorMsg)), LogOption.error, "00FFFF");

        // The socket is dropped on any error, which leads Update to reconnect unless the state is
        // Close.
        if (webSocket != null)
            webSocket.Close();

        webSocket = null;
    }

    void FixedUpdate()
    {
        {
            // One message per fixed step, e.g. three queued messages take three FixedUpdate calls
            // to reach the state. The count is read outside the lock, but this is the only place
            // that dequeues.
            if (invoke_queue.Count > 0)
            {
                lock (invoke_queue)
                {
                    KeyValuePair<DLL_Common.Protocol.GameRoom.GameRoomProtocolType, string> invoker = invoke_queue.Dequeue();

                    // The current state decides what the message means; the Close state only logs
                    // it, so messages processed while closed are discarded.
                    state.BinaryReceived(invoker.Key, invoker.Value);
                }
            }
        }
    }

    void Update()
    {
        // Nothing happens in the Close state. In any other state a missing socket triggers
        // ReConnect every frame until a socket exists.
        if (WebSocketGameStateClose.Instance != state)
        {
            if (webSocket == null)
            {
                ReConnect();
            }
            else
            {
                // Without network access, a keep-alive goes out at most once per 5 s, guarded by
                // holdCheckAlive.
                if (Application.internetReachability == NetworkReachability.NotReachable && (!holdCheckAlive))
                {
                    StopCoroutine("CheckAlive");
                    StartCoroutine("CheckAlive");
                }
                // Outside the Reconnect state, a socket that is not open is dropped so the next
                // frame rebuilds it; during Reconnect the socket is left to finish opening.
                if (!IsReconnect() && !webSocket.IsOpen)
                {
                    Util.Log(string.Format("webSocket.IsOpen : {0}", webSocket.IsOpen), LogOption.error, "00FFFF");

                    if (webSocket != null)
                        webSocket.Close();

                    webSocket = null;
                }
            }
        }
    }

    /// <summary>
    /// Only Open is called on the new state; the old state's Close is not called.
    /// </summary>
    public void ChangeState(WebSocketGameState _state)
    {
        this.state = _state;
        this.state.Open();
    }

    /// <summary>
    /// Reports whether a socket object exists, not whether the connection has finished opening.
    /// </summary>
    public bool IsOpen()
    {
        if (this.webSocket == null)
            return false;

        return true;
    }

    /// <summary>
    /// Needs gamematch and a completed login, since it reads gamematch.rID and the login uId.
    /// </summary>
    public void Handle_GameRoomServer_Success_Connect()
    {
        DLL_Common.Protocol.GameRoom.Request_JoinGame _req = new DLL_Common.Protocol.GameRoom.Request_JoinGame();
        _req.grid = gamematch.rID;
        _req.uid = MessageManager.instance.guestLogInResponse.uId;

        this.SendBinData((int)DLL_Common.Protocol.GameRoom.GameRoomProtocolType.Request_JoinGame, _req);
    }

    /// <summary>
    /// Sends one keep-alive for the current room, then keeps holdCheckAlive set for 5 s before
    /// another may start.
    /// </summary>
    IEnumerator CheckAlive()
    {
        holdCheckAlive = true;
        DLL_Common.Protocol.GameRoom.Request_KeepAlive param = new DLL_Common.Protocol.GameRoom.Request_KeepAlive();
        param.grid = WebSocketGameManager.instance.gamematch.rID;
        param.uid = MessageManager.instance.guestLogInResponse.uId;
        this.SendBinData((int)DLL_Common.Protocol.GameRoom.GameRoomProtocolType.Request_KeepAlive, param);

        yield return Util.GetWaitForSeconds(5);
        holdCheckAlive = false;
        yield return null;
    }
}

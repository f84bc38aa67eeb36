/*
 * Keeps one lobby WebSocket and passes its traffic between the network callbacks and Unity's
 * update loop. OnBinaryReceived strips the 8-byte header, decodes the body and queues it under a
 * lock. FixedUpdate takes one queued entry per step: replies whose rt is not Success go to
 * Recv_Error, and the rest go to the current state's BinaryReceived. SendBinData builds the same
 * frame in the other direction and stamps send_time, which Update reads to decide when to send a
 * keep-alive. A state is first set in OnOpen, through ChangeState to the open state.
 */
using BestHTTP.WebSocket;
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 로비 소켓. 받은 메시지는 큐에 쌓았다가 FixedUpdate 에서 하나씩 현재 상태로 넘긴다.
/// 프레임은 게임방 소켓과 같다: 패킷 번호, 프로토콜 타입 (Int32 둘), Base64Hepler 로 감싼 JSON.
/// </summary>
public class WebSocketManager : MonoSingleton<WebSocketManager>
{
	private WebSocket webSocket = null;
	public string address = string.Empty;

	// 현재 상태 (접속 전과 끊은 뒤에는 null)
	public WebSocketState state = null;

	// 마지막으로 보낸 시각. 5분 안에 보낸 것이 없으면 서버가 끊으므로 KeepAlive 를 보낸다.
	private DateTime send_time;

	protected Queue<KeyValuePair<LobbyProtocolType, string>> invoke_queue = new Queue<KeyValuePair<LobbyProtocolType, string>>();

	public void Connect(string _url)
	{
		address = _url;

		// An existing socket is reused as it is, so a different _url only takes effect after
		// Disconnect, OnClosed or OnError has cleared the reference.
		if (webSocket == null)
			webSocket = new WebSocket(new Uri(address));

		webSocket.OnOpen = OnOpen;
		webSocket.OnBinary = OnBinaryReceived;
		webSocket.OnClosed = OnClosed;
		webSocket.OnError = OnError;

		if (!webSocket.IsOpen)
			webSocket.Open();
	}

	public void Disconnect()
	{
		// The state is cleared first, so entries still queued are dropped by FixedUpdate instead
		// of reaching a state; error replies still go to Recv_Error.
		state = null;

		if (webSocket != null)
			webSocket.Close();

		webSocket = null;
	}

	void OnDestroy()
	{
		if (webSocket != null)
			webSocket.Close();
	}

	void OnOpen(WebSocket ws)
	{
		Util.Log(string.Format("[성공] 로비 서버 접속"), "52CC29");

		ChangeState(WebSocketStateOpen.Instance);
	}

	void OnBinaryReceived(WebSocket ws, byte[] data)
	{
		// Header layout: bytes 0–3 hold the packet number and bytes 4–7 the protocol type, both
		// read in the platform's byte order; the rest is the encoded JSON.
		int n = BitConverter.ToInt32(data, 0);
		LobbyProtocolType type = (LobbyProtocolType)BitConverter.ToInt32(data, 4);

		string json = Encoding.UTF8.GetString(data, 8, data.Length - 8);
		json = DLL_Common.Protocol.Base64Hepler.Decoding(json);

		if (GameManager.instance.logger)
		{
			Util.Log("<" + n.ToString() + ">" + type.ToString() + " : " + state, LogOption.error, "52CC29");
			Util.Log(json, LogOption.log, "52CC29");
		}

		// This lock pairs with the one in FixedUpdate, so an enqueue and a dequeue never
		// interleave.
		lock (invoke_queue)
		{
			invoke_queue.Enqueue(new KeyValuePair<LobbyProtocolType, string>(type, json));
		}
	}

	public void SendBinData(LobbyProtocolType _type, object _param)
	{
		if (GameManager.instance.logger)
		{
			Util.Log(_param.ToString(), LogOption.error, "00FFFF");
		}

		string json = JsonConvert.SerializeObject(_param);
		json = DLL_Common.Protocol.Base64Hepler.Encoding(json);
		byte[] body = Encoding.UTF8.GetBytes(json);

		byte[] data = new byte[8 + body.Length];
		// The packet number is always written as 1. For a 3-byte encoded body the frame is 11
		// bytes.
		BitConverter.GetBytes(1).CopyTo(data, 0);
		BitConverter.GetBytes((int)_type).CopyTo(data, 4);
		body.CopyTo(data, 8);

		// The stamp is set even when there is no socket, so every call restarts Update's
		// keep-alive timer.
		send_time = DateTime.Now;

		if (webSocket != null)
			webSocket.Send(data, 0, (ulong)data.Length);
	}

	void OnClosed(WebSocket ws, UInt16 code, string message)
	{
		Util.Log(string.Format("OnClosed : {0}", message), LogOption.error, "00FFFF");

		// Only the current socket's reference is cleared, so a late close from a replaced socket
		// leaves the newer one alone.
		if (webSocket == ws)
			webSocket = null;
	}

	void OnError(WebSocket ws, Exception ex)
	{
		Util.Log(string.Format("-An error occured: {0}\n", (ex != null ? ex.Message : "Unknown Error")), LogOption.error, "00FFFF");

		ws.Close();

		if (webSocket == ws)
			webSocket = null;
	}

	/// <summary>
	/// 오류 프레임(type 1)과 rt 가 Success 가 아닌 응답은 상태로 가지 않고 오류 처리로 간다.
	/// </summary>
	void FixedUpdate()
	{
		// At most one message is handled per fixed step, so a burst of N messages takes N steps to
		// drain.
		if (invoke_queue.Count > 0)
		{
			KeyValuePair<LobbyProtocolType, string> invoker;
			lock (invoke_queue)
			{
				invoker = invoke_queue.Dequeue();
			}

			// Every payload is first read as CommonErrorResponse only for its rt. The raw JSON is
			// then passed on, and the state parses it into its own type.
			CommonErrorResponse res = JsonConvert.DeserializeObject<CommonErrorResponse>(invoker.Value);
			if (res.rt != (int)ErrorCode.Success)
				Recv_Error(res);
			else if (state != null)
				state.BinaryReceived(invoker.Key, invoker.Value);
		}
	}

	void Update()
	{
		// A keep-alive goes out after 240 seconds (4 minutes) without a send, which stays under
		// the 5-minute limit noted above.
		if (webSocket != null && webSocket.IsOpen && (DateTime.Now - send_time).TotalSeconds > 240)
			SendBinData(LobbyProtocolType.Request_KeepAlive, new Request_KeepAlive());
	}

	// 지금 맨 위 페이지에 오류를 알리고 공통 오류 팝업을 연다.
	public void Recv_Error(CommonErrorResponse _res)
	{
		GameObject page = PageManager.Instance.GetCurrentPageGameObject();
		if (page != null)
			page.GetComponent<PageController>().Recv_Error(_res.rt);

		PageManager.Instance.OpenPageParam("Popup_Common0", _res);
		PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
		PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_all_133"), SendMessageOptions.DontRequireReceiver);
	}

	public void ChangeState(WebSocketState _state)
	{
		// The state is stored before Open runs, so anything Open triggers already sees the new
		// state.
		this.state = _state;
		this.state.Open();
	}

	public bool IsLobbyState()
	{
		return state == WebSocketStateLobby.Instance;
	}

	/// <summary>
	/// 소켓이 끊겼거나 네트워크가 없으면 알림을 띄우고 false. 확인을 누르면 타이틀로 돌아간다.
	/// </summary>
	public bool IsNetWorkStateCheck()
	{
		if (webSocket != null && webSocket.IsOpen && Application.internetReachability != NetworkReachability.NotReachable)
			return true;

		DeleGenericOneParam<int> _dele_onefunc = new DeleGenericOneParam<int>(ConfirmDisconnect);
		PageManager.Instance.OpenPageParamDele("Popup_Common0", Util.GetCaption("caption_system_0005"), _dele_onefunc);
		PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
		PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
		return false;
	}

	private void ConfirmDisconnect(int _value)
	{
		GameManager.instance.DisconnectToTitle();
	}
}

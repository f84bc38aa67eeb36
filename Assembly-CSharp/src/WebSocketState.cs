using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 로비 소켓 상태의 기본. ChangeState 는 매니저를 거쳐 새 상태의 Open 을 부른다.
/// </summary>
public class WebSocketState
{
	public WebSocketState() { }

	public virtual void Open() { }
	public virtual void Close() { }
	public virtual void BinaryReceived(LobbyProtocolType _type, string _json) { }
	public virtual void ChangeState(WebSocketState _state)
	{
		WebSocketManager.instance.ChangeState(_state);
	}

	protected void Request_GameMatch_Find(GameMode _mode)
	{
		Request_GameMatch_Find _send = new Request_GameMatch_Find();
		_send.rMD = (int)_mode;
		_send.deckid = MyUserData.instance.deckid;
		WebSocketManager.instance.SendBinData(LobbyProtocolType.Request_GameMatch_Find, _send);
	}

	// 매칭된 방 주소를 게임방 매니저에 넘기고 게임 씬을 연다. 게임 중에는 로비 상태를 벗어난다.
	protected void Handle_Notice_GameMatch(string _json)
	{
		WebSocketGameManager.instance.gamematch = JsonConvert.DeserializeObject<Notice_GameMatch>(_json);
		WebSocketManager.instance.state = WebSocketStateOpen.Instance;

		GameObject loading = PageManager.Instance.GetPageGameObject_EmptyNull("Loading");
		if (loading != null)
			loading.SendMessage("SetReady", SendMessageOptions.DontRequireReceiver);

		GameManager.instance.LoadInGame();
	}
}

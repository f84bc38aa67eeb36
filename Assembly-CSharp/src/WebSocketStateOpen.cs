/*
 * Lobby socket state used before check-in and during games. Open sends a check-in request carrying
 * the guest login's uId, and BinaryReceived dispatches lobby replies. The check-in reply is stored
 * in MyUserData.srvData before it is tested. It then either starts a tutorial match search, or
 * switches to WebSocketStateLobby and loads the lobby.
 */
using DLL_Common.Enums;
using DLL_Common.Protocol.Lobby;
using Newtonsoft.Json;

/// <summary>
/// 로비에 접속한 뒤 체크인 전, 그리고 게임(튜토리얼 포함) 중의 상태. 체크인 응답이 로비로 이끈다.
/// </summary>
public class WebSocketStateOpen : WebSocketState
{
	private static volatile WebSocketStateOpen instance;

	private WebSocketStateOpen() { }

	public static WebSocketStateOpen Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new WebSocketStateOpen();
			}

			return instance;
		}
	}

	public override void Open()
	{
		Request_CheckIn _send = new Request_CheckIn();
		_send.uid = MessageManager.instance.guestLogInResponse.uId;
		WebSocketManager.instance.SendBinData(LobbyProtocolType.Request_CheckIn, _send);
	}

	public void AskFindGame()
	{
		Request_GameMatch_Find(GameMode.Tutorial);
	}

	public override void BinaryReceived(LobbyProtocolType _type, string _json)
	{
		switch (_type)
		{
			case LobbyProtocolType.Response_CheckIn: Handle_Response_CheckIn(_json); break;
			case LobbyProtocolType.Notice_GameMatch: Handle_Notice_GameMatch(_json); break;
			case LobbyProtocolType.Response_GameMatch_Find:
			// Both replies are accepted in this state with no action.
			case LobbyProtocolType.Response_KeepAlive:
				break;
			default:
				Util.Log("Can't Find Match PtorocolType : " + _type.ToString(), LogOption.error);
				break;
		}
	}

	// 게임 튜토리얼(1, 2단계)이 남았으면 튜토리얼 게임을 찾고, 아니면 로비로 간다.
	private void Handle_Response_CheckIn(string _json)
	{
		MyUserData.instance.srvData = JsonConvert.DeserializeObject<Response_CheckIn>(_json);

		// Example: an entry with tuto_step 2 and bDone false sends the client to tutorial
		// matching, while an entry at step 3 or higher never does, whatever its bDone.
		if (MyUserData.instance.srvData.tuto_list.Exists(p => p.tuto_step < 3 && !p.bDone))
		{
			GameManager.instance.Tutorial_Maching();
			AskFindGame();
		}
		else
		{
			ChangeState(WebSocketStateLobby.Instance);
			GameManager.instance.LoadLobby();
		}
	}
}

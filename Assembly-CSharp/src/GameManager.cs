using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Text;
using Cloud;
using Booster.UI;
using DLL_DataTables;

public class GameManager : MonoSingleton<GameManager> {

	private enum NoticeState {

		play
	,	complete
	}

	public bool logger = false;
	[HideInInspector]
	public bool OnlyGuest = false;
	
	public GameObject goLoading;
	public Animator animLoading;

	static private DateTime start_time;

	static public int GametimeSinceStartup {
		get {return (int)(DateTime.Now - start_time).TotalSeconds;}
	}

	public GUIText gt;

	public string connect_server_ip_game = "0.0.0.0";
	public int	  connect_port_game = 5000;
	public string version = "v1.0.0";
	[HideInInspector]
	public string RootRedirectURL = string.Empty;
	[HideInInspector]
	public string CDN_URL = string.Empty;
	[HideInInspector]
	public string CountryCode = string.Empty;
	[HideInInspector]
	public bool FromTitle = true;

	private int line_count = 0;
	private	StringBuilder sb = new StringBuilder();

	private	Queue<string> qNotice = new Queue<string>();
	private	NoticeState	state_notice = NoticeState.complete;


	private	int		completetime_freebox;

	public override void Awake()
	{
		base.Awake();
		start_time = DateTime.Now;

		Application.targetFrameRate = MyUserData.instance.targetFrame;
	}

	public void Init()
	{
		ConfigData.InitCaptionSystem();
	}

	public void SetGuest(bool _onlyGuest)
	{
		OnlyGuest = _onlyGuest;
	}

	void Start()
	{
		StartCoroutine("CheckPerSecond");
	}
		
	public void LoadInGame()
	{
		StartCoroutine(ProcessLoadIngame());
	}

	IEnumerator ProcessLoadIngame()
	{
		ObjectLoader.Instance.ClearObjectLoader();

		goLoading.SetActive(true);
		animLoading.Play("loading_appear", 0 , 0.0f );

		AsyncOperation ao = SceneManager.LoadSceneAsync("main");

		state_notice = NoticeState.play;
		while (!ao.isDone)
			yield return null;

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		state_notice = NoticeState.complete;

		WebSocketGameStateReady.Instance.JoinGame();
	}

	public void LoadLobby()
	{
		FromTitle = true;
		StartCoroutine("ProcessLoadLobby");
	}
		
	IEnumerator ProcessLoadLobby()
	{
		ObjectLoader.Instance.ClearObjectLoader();

		AsyncOperation ao = SceneManager.LoadSceneAsync("lobby");

		state_notice = NoticeState.play;
		while (!ao.isDone)
			yield return null;

		MyUserData.instance.srvDicProfile.Clear();

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		state_notice = NoticeState.complete;
	}

	public void LoadLobbyFromIngame()
	{
		FromTitle = false;
		StartCoroutine("ProcessLoadLobbyFromIngame");
	}

	IEnumerator ProcessLoadLobbyFromIngame()
	{
		SoundManager.Instance.SFXClear();
		SoundManager.Instance.PlayEffectTimer_Off ();
		SoundManager.Instance.PlayEffectAmbient_Off ();

		ObjectLoader.Instance.ClearObjectLoader();

		WebSocketManager.instance.ChangeState(WebSocketStateLobby.Instance);

		AsyncOperation ao = SceneManager.LoadSceneAsync("lobby");

		state_notice = NoticeState.play;
		while (!ao.isDone)
			yield return null;

		System.GC.Collect();
		Resources.UnloadUnusedAssets();

		MyUserData.instance.srvDicProfile.Clear();
		MyUserData.instance.srvAdventure = null;
		MyUserData.instance.srvLeaderBoard_Bounty = null;
		MyUserData.instance.srvLeaderBoard_League = null;
		MyUserData.instance.srvLeaderBoard_KOWins = null;
		MyUserData.instance.srvLeaderBoard_StraightWins = null;
		MyUserData.instance.srvLeaderBoard_BossKill = null;

		bool nowTuto = false;
		DLL_Common.UserAssets.TutorialInfo tuto = MyUserData.instance.srvData.tuto_list.Find(p => p.tuto_step == 3 );
		if(null != tuto )
		{
			if(false == tuto.bDone)
				nowTuto = true;
		}

		if(nowTuto == false)
		{
			WebSocketStateLobby.Instance.Request_RefreshLobby();
			LobbyGUIManager.Instance.UpdateShopList_FromInGame();
		}

		state_notice = NoticeState.complete;
	}

	public void LoadTitle()
	{
		StartCoroutine("ProcessLoadTitle");
	}

	IEnumerator ProcessLoadTitle()
	{
		ObjectLoader.Instance.ClearObjectLoader();

		MyUserData.instance.srvShop = null;

		AsyncOperation ao = SceneManager.LoadSceneAsync("title");

		state_notice = NoticeState.play;
		while (!ao.isDone)
			yield return null;

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		state_notice = NoticeState.complete;
	}

	IEnumerator CheckPerSecond()
	{
		while(true)
		{
			yield return Util.GetWaitForSeconds(1);
		}
	}

	public void DisplayLog( string _message )
	{
		sb.AppendLine(_message);
		line_count++;
		if( line_count > 30)
		{
			sb.Remove(0, sb.ToString().IndexOf(Environment.NewLine) + Environment.NewLine.Length);
		}

		if( null != gt )
			gt.text = sb.ToString();
	}

	public void Tutorial_Maching()
	{
		if( "title" == SceneManager.GetActiveScene().name )
		{
			UIRoot uiroot = GameObject.FindObjectOfType<UIRoot>();
			Util.FindChildRecursive(uiroot.gameObject , "Tutorial_Maching" ).SetActive( true );
		}
	}

	public void DisplayNetLog( string _message )
	{

	}

	public void AddNotice(string _msg)
	{
		qNotice.Enqueue( _msg );
	}

	void SetNitice()	// 진행중에 공지 몇개 쌓였을 때 처리
	{
		state_notice = NoticeState.play;
		string noticeMsg = qNotice.Dequeue();

		if ("main" == SceneManager.GetActiveScene().name)
		{
			PageManager.Instance.OpenPage("Ingame_notice", noticeMsg, OnCompleteNotice);			
		}
		else
		{
			PageManager.Instance.OpenPage("Lobby_notice", noticeMsg, OnCompleteNotice);			
		}
	}

	void OnCompleteNotice()
	{
		state_notice = NoticeState.complete;
	}

	void FixedUpdate()
	{
		if( qNotice.Count > 0 && state_notice == NoticeState.complete )
		{
			SetNitice();
		}
	}

	public void DisconnectToTitle()
	{
		StartCoroutine("DiconnectToTitleProcess");
	}

	IEnumerator DiconnectToTitleProcess()
	{
		WebSocketManager.instance.Disconnect();
		WebSocketGameManager.instance.Disconnect();

		MyUserData.instance.srvData = null;
		MyUserData.instance.srvShop = null;
		MyUserData.instance.srvAdventure = null;
		MyUserData.instance.srvLeaderBoard_Bounty = null;
		MyUserData.instance.srvLeaderBoard_League = null;
		MyUserData.instance.srvLeaderBoard_KOWins = null;
		MyUserData.instance.srvLeaderBoard_StraightWins = null;
		MyUserData.instance.srvLeaderBoard_BossKill = null;
		MyUserData.instance.srvDicProfile.Clear();

		SoundManager.Instance.SFXClear();
		SoundManager.Instance.PlayEffectTimer_Off ();
		SoundManager.Instance.PlayEffectAmbient_Off ();

		ObjectLoader.Instance.ClearObjectLoader();

		goLoading.SetActive(true);
		animLoading.Play("loading_appear", 0 , 0.0f );
		AsyncOperation ao = SceneManager.LoadSceneAsync("title");
		state_notice = NoticeState.play;
		while (!ao.isDone)
			yield return null;

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
		state_notice = NoticeState.complete;
	}

	public void PlayFreeBoxTimer( int _completeTime)
	{
		completetime_freebox = _completeTime;
	}

	void OnApplicationPause( bool isPause )
	{
		if( true == isPause )
		{
#if UNITY_ANDROID || UNITY_IOS
			SDKManager.Instance.InitLocalPush();

			if (null != MyUserData.instance.srvData && MyUserData.instance.srvData.accPrimeIf.isRecvPush > 0)
			{
				SDKManager.Instance.SetLocalPush(Util.GetCaption("caption_title_01"), Util.GetCaption("caption_day_push_01"), 60*60*24);
				SDKManager.Instance.SetLocalPush(Util.GetCaption("caption_all_300"), Util.GetCaption("caption_all_301"), completetime_freebox - GametimeSinceStartup);
			}
#endif

		}
		else
		{
#if UNITY_ANDROID || UNITY_IOS
			SDKManager.Instance.InitLocalPush();
#endif
		}
	}

}

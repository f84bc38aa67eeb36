/*
 * Holds the logged-in player's state in one singleton: raw lobby server responses plus client
 * settings and a few counters, with small accessors over the private login type and new-card list.
 */
using System.Collections.Generic;
using UnityEngine;
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using DLL_Common.Protocol.Lobby;

// 로그인한 유저의 상태. 로비 응답들이 채운다.
public class MyUserData : MonoSingleton<MyUserData>
{
	public Response_CheckIn srvData;
	public Response_Shop_Enter srvShop;
	public Response_Adventure_GetList srvAdventure;
	/// <summary>
	/// One cached profile response per long key.
	/// </summary>
	public Dictionary<long, Response_LeaderBoards_GetPlayerRankGameProfile> srvDicProfile = new Dictionary<long, Response_LeaderBoards_GetPlayerRankGameProfile>();
	public Response_LeaderBoards_TopList srvLeaderBoard_Bounty;
	public Response_LeaderBoards_TopList srvLeaderBoard_League;
	public Response_LeaderBoards_TopList srvLeaderBoard_KOWins;
	public Response_LeaderBoards_TopList srvLeaderBoard_StraightWins;
	public Response_LeaderBoards_TopList srvLeaderBoard_BossKill;
	public MedalInfo srvMedal;
	public List<int> srvRoadmap;

	public DLL_Common.Enums.SystemLanguage language = DLL_Common.Enums.SystemLanguage.English;
	public int targetFrame = 60;
	public Font main_font;

	// 푸시 토큰 (SDKManager.Init_PushNotification)
	public string rpi = string.Empty;

	// 결과 팝업이 채우는 승급 값 (0: 승급 없음)
	public int bbupgrade;
	public int clupgrade;

	// 앱 평가 요청용
	public int wins;
	public int checkAppPar;

	// 상점에 들어간 날 (월 * 100 + 일)
	public int EnterShopDate;

	private CDType cdType = CDType.Guest;
	private List<int> newCardList = new List<int>();

	// deckid 는 1부터
	public int deckid
	{
		// Reads through srvData, so it throws until the check-in response is stored.
		get { return srvData.deckEnv.actDeckID; }
	}

	public CDType GetCDType()
	{
		return cdType;
	}

	/// <summary>
	/// Only resets the type to Guest; nothing else is cleared.
	/// </summary>
	public void RemoveIntergration()
	{
		cdType = CDType.Guest;
	}

	public string GetGUID()
	{
		return PlayerPrefs.GetString("GUID");
	}

	public List<int> GetNewCardList()
	{
		return newCardList;
	}

	public void RemoveCard(int _index)
	{
		// List.Remove drops the first matching value, not the item at that position.
		newCardList.Remove(_index);
	}
}

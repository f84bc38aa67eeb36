/*
 * Talks to the HTTP auth server before a game session. CheckStatus posts a service-status check
 * and Login posts a login; each sends its JSON body through Base64Hepler.Encoding and decodes the
 * reply the same way. Both set the static RootURL from their argument, add the round-trip time to
 * loginPerList, and open the shared Popup_Common0 page with caption text when the server does not
 * report success. ServerLogin picks GuestLogin, AndroidLogin or IOSLogin by the stored credential
 * type. Each of these builds a credential holding the stored GUID and calls Login, which keeps the
 * response in guestLogInResponse and the lobby address in lobbyuri. Game-room requests read
 * guestLogInResponse.uId, so a login must come before them.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using DLL_Common.Protocol.Auth;
using DLL_Common.Enums;


public class MessageManager : MonoSingleton< MessageManager >
{
    /// <summary>
    /// Base address that each request path is appended to with no separator, as in RootURL +
    /// "LogIn", so it must end with a slash.
    /// </summary>
    static string RootURL = "http://192.168.0.93:8080/";
	/// <summary>
	/// Round-trip times in milliseconds, one entry per completed request; entries are added under
	/// lock(this).
	/// </summary>
	List<int> loginPerList = new List<int>();
	
    /// <summary>
    /// Host and port of the lobby, taken from the login response when its connection info starts
    /// with HOSTPORT; otherwise it keeps its previous value.
    /// </summary>
    public string lobbyuri = string.Empty;
	
	/// <summary>
	/// Holds the last login response whether or not it succeeded; the game-room requests read its
	/// uId.
	/// </summary>
	public LogInResponse guestLogInResponse;

    /// <summary>
    /// Yields exactly one bool. It yields true only on Success, after the redirect URL and the
    /// CDN URL are set. It yields false once an update, maintenance or error popup is open. RootURL
    /// takes _url for this call and for every later call.
    /// </summary>
    public IEnumerator<bool> CheckStatus(string _url)
    {
        MessageManager.RootURL = _url;

        // Milliseconds since start-up, subtracted from the end reading to time the request, e.g.
        // 10500 - 10200 = 300 ms.
        int st = System.Environment.TickCount;

        Request_CheckServiceStatus data = new Request_CheckServiceStatus();
        data.os = 1;
        data.mkt = 1;
        data.ai_ver = Application.version;
        string json = JsonConvert.SerializeObject(data);
        // The JSON goes through Base64Hepler.Encoding before being sent as UTF-8, and the reply
        // goes through Decoding, so both sides must use the same codec.
        json = DLL_Common.Protocol.Base64Hepler.Encoding(json);
        byte[] byteArray = Encoding.UTF8.GetBytes(json);

        // The request is synchronous: GetRequestStream and GetResponse block, so the whole round
        // trip happens inside the first MoveNext of this iterator.
        WebRequest request = WebRequest.Create(string.Format("{0}CheckStatus", MessageManager.RootURL));
        request.Method = "POST";
        request.ContentType = "application/json";
        request.ContentLength = byteArray.Length;

        bool exception = false;
        WebResponse webResponse = null;

        try
        {
            // The flag turns a failed request-stream write or connection into the generic error
            // popup, so the iterator does not throw.
            exception = false;

            using (Stream dataStream = request.GetRequestStream())
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();
            }
            webResponse = request.GetResponse();
        }
        catch ( Exception )
        {
            exception = true;
        }

        if (!exception)
        {
            Response_CheckServiceStatus _res;

            // The using block disposes the response obtained inside the try once its body has been
            // read.
            using (WebResponse response = webResponse)
            {
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string _responseFromServer = reader.ReadToEnd();
                    _responseFromServer = DLL_Common.Protocol.Base64Hepler.Decoding(_responseFromServer);
                    _res = JsonConvert.DeserializeObject<Response_CheckServiceStatus>(_responseFromServer);
                }
            }

            int et = System.Environment.TickCount;

            lock (this)
            {
                loginPerList.Add(et - st);
            }

            #region CheckStatus 처리

            // Success falls through past this if-chain to the CDN assignment and the single true;
            // every other code opens a popup, yields false and ends.
            if (_res.rt == (int)ErrorCode.Success)
            {
                // The redirect URL is cleared first so that a value from an earlier call does not
                // survive when this response carries none.
                GameManager.instance.RootRedirectURL = string.Empty;

                if (!string.IsNullOrEmpty(_res.redirection_auth_url))
                {
                    GameManager.instance.RootRedirectURL = _res.redirection_auth_url;
                }
            }
            else if (_res.rt == (int)ErrorCode._C_NeedUpdate)
            {
                #region 점검 메시지
                // Pressing the popup button calls CheckUpdate, which opens a store page.
                DeleGenericOneParam<int> _dele_onefunc = new DeleGenericOneParam<int>(CheckUpdate);
                PageManager.Instance.OpenPageParamDele("Popup_Common0", Util.GetCaption("caption_system_0008"), _dele_onefunc);

                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_system_0009"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_system_0009"), string.Empty);
                #endregion 점검 메시지

                yield return false;
                yield break;
            }
            else if (_res.rt == (int)ErrorCode.Server_Maintanence)
            {
                #region 점검 메시지

                PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_system_0023"));

                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_system_0011"), string.Empty);

                #endregion 점검 메시지

                yield return false;
                yield break;
            }
            else
            {
                #region 일반 오류 메시지

                PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_system_0005"));

                PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
                PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_system_0011"), string.Empty);

                #endregion 일반 오류 메시지

                yield return false;
                yield break;
            }

            #endregion CheckStatus 처리

            // The two parts are joined with no separator, so cdnurlfull must already end with
            // whatever the file-list name needs in front of it.
            GameManager.instance.CDN_URL = string.Concat(_res.cdnurlfull, _res.filelist_filename);

            yield return true;
        }
        else
        {
            #region 일반 오류 메시지

            // Reached when writing the body or getting the response threw; the same generic error
            // popup as for an unknown code is shown.
            UnityEngine.Debug.Log("exception!!!");

            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_system_0005"));

            PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_system_0011"), string.Empty);

            #endregion 일반 오류 메시지

            yield return false;
        }
    }

    /// <summary>
    /// The int from the popup callback is ignored; any button press opens the store page.
    /// </summary>
    private void CheckUpdate(int _value)
    {
        Application.OpenURL("market://details?id=com.example.dicebrawl");
    }

    /// <summary>
    /// The three checks are separate ifs and each reads the credential type again; a type other
    /// than these three sends no login.
    /// </summary>
    public void ServerLogin(string _url, string _rpi)
    {
        if (MyUserData.instance.GetCDType() == CDType.Guest)
        {
            GuestLogin(_url, _rpi);
        }
        if (MyUserData.instance.GetCDType() == CDType.GooglePlay)
        {
            AndroidLogin(_url, _rpi);
        }
        if (MyUserData.instance.GetCDType() == CDType.IOS_GameCenter)
        {
            IOSLogin(_url, _rpi);
        }
    }

    public void GuestLogin( string _url, string _rpi )
    {
        Credential_Guest _cd = new Credential_Guest();
		// The stored GUID is the credential payload. The guest, GooglePlay and GameCenter variants
		// fill acut the same way and differ only in credential class, CDType and market.
		_cd.acut = MyUserData.instance.GetGUID();

        Login(_url, CDType.Guest, DLL_Common.Enums.MarketType.GooglePlay, JsonConvert.SerializeObject(_cd), _rpi);
    }

    public void AndroidLogin(string _url, string _rpi)
    {
        Credential_GooglePlay _cd = new Credential_GooglePlay();
        _cd.acut = MyUserData.instance.GetGUID();

        Login(_url, CDType.GooglePlay, DLL_Common.Enums.MarketType.GooglePlay, JsonConvert.SerializeObject(_cd), _rpi);
    }

    public void IOSLogin(string _url, string _rpi)
    {
        Credential_GameCenter _cd = new Credential_GameCenter();
        _cd.acut = MyUserData.instance.GetGUID();

        Login(_url, CDType.IOS_GameCenter, DLL_Common.Enums.MarketType.IOS, JsonConvert.SerializeObject(_cd), _rpi);
    }

    private void Login( string _url, DLL_Common.Enums.CDType _type, DLL_Common.Enums.MarketType _market, string _cdData, string _rpi)
    {
        // Like CheckStatus, this overwrites the shared RootURL for all later calls.
        MessageManager.RootURL = _url;
        
        int st = System.Environment.TickCount;

        LogInRequest data = new LogInRequest();
        data.CD_Type = (int)_type;
        // The credential is already serialized JSON, so it travels as a string nested inside the
        // outer request JSON.
        data.CD_Data = _cdData;
        data.lang = MyUserData.instance.language.ToString();
        data.os = UnityEngine.Application.platform.ToString();
        data.os_v = UnityEngine.SystemInfo.operatingSystem;
        data.rpi_token = _rpi;
        data.mkt = (int)_market;
        data.cont = GameManager.instance.CountryCode;
        data.rpi_token = MyUserData.instance.rpi;

        string json = JsonConvert.SerializeObject(data);
        json = DLL_Common.Protocol.Base64Hepler.Encoding(json);
        byte[] byteArray = Encoding.UTF8.GetBytes(json);

        WebRequest request = WebRequest.Create(string.Format("{0}LogIn", MessageManager.RootURL));
        request.Method = "POST";
        request.ContentType = "application/json";
        request.ContentLength = byteArray.Length;

        // Nothing here catches exceptions, unlike in CheckStatus, so a network or HTTP failure
        // propagates to the caller and no timing is recorded.
        using (Stream dataStream = request.GetRequestStream())
        {
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();
        }

        using (WebResponse response = request.GetResponse())
        {
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                string _responseFromServer = reader.ReadToEnd();
                _responseFromServer = DLL_Common.Protocol.Base64Hepler.Decoding(_responseFromServer);
                this.guestLogInResponse = JsonConvert.DeserializeObject<LogInResponse>(_responseFromServer);
            }
        }

        int et = System.Environment.TickCount;

        lock (this)
        {
            loginPerList.Add(et - st);
        }

        if (this.guestLogInResponse.rt == (int)ErrorCode.Success)
        {
            // lb_cntif is split on the full-width at sign; e.g. "HOSTPORT＠host:9000" gives
            // ["HOSTPORT", "host:9000"] and lobbyuri becomes "host:9000". A HOSTPORT value with no
            // second part makes _cntif[1] throw.
            string[] _cntif = guestLogInResponse.lb_cntif.Split(new char[] { '＠' });

            switch (_cntif[0])
            {
                case "HOSTPORT":
                    this.lobbyuri = _cntif[1];
					break;
            }
        }
        else
        {
			// After a failed login the response stays in guestLogInResponse, and lobbyuri keeps
			// its previous value.
			PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_system_0023"));

            PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle", Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
        }
    }
}

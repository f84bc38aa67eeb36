/*
 * Drives the title scene from the splash to the lobby connection. Awake makes sure a GameManager
 * exists, creating it from Resources when no object has the tag, and hides both language title
 * textures. Start picks the font and the language texture, sets up guest mode and ads, and hooks
 * FinishedSplash to the end of the splash TweenScale. FinishedSplash starts the music and
 * ProcessLoading. ProcessLoading checks the server status, sets up the SDKs, waits for the country
 * code, GUID, asset bundles and billing info, and then logs in. It then waits for the lobby URI
 * and the websocket lobby state while it moves the progress bar forward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleManager : MonoBehaviour {

    public bool OnlyGuest = false;

    /// <summary>
    /// Base server address for the status check and the login, used unless GameManager provides
    /// RootRedirectURL.
    /// </summary>
    public string RootURL = "http://192.168.0.93:8080/";
    public UILabel lbVersion;

    UIProgressBar progress;
    TweenScale ts;
    UILabel lbDesc;

    GameObject goLanguageKOR;
    GameObject goLanguageJPN;

    void Awake()
    {
        GameObject gmMain = GameObject.FindGameObjectWithTag("GameManager");
        if (gmMain == null)
        {
            Debug.LogWarning("GameManager MAKE");
            GameObject go = Resources.Load("GameManager") as GameObject;
            GameObject newGmMain = GameObject.Instantiate(go);
            newGmMain.name = "GameManager";
        }

        GameManager.instance.gameObject.transform.localPosition = new Vector3(0f, 1, 0);
        GameManager.instance.Init();

        goLanguageKOR = Util.FindChildRecursive(gameObject, "Texture_Title_Language_KOR");
        goLanguageJPN = Util.FindChildRecursive(gameObject, "Texture_Title_Language_JPN");

        goLanguageKOR.SetActive(false);
        goLanguageJPN.SetActive(false);
    }

    void Start () {

        // A language with no table entry gets the Korean/English title font, and neither language
        // texture is shown.
        var lang = ConfigData.theLanguageDataTable.language.Find(p => p.language == MyUserData.instance.language);
        if (null == lang)
        {
            MyUserData.instance.main_font = ObjectLoader.Instance.Load("Font/korean_english/Title") as Font;
        }
        else
        {
            MyUserData.instance.main_font = ObjectLoader.Instance.Load("Font/" + lang.fontname) as Font;

            if(DLL_Common.Enums.SystemLanguage.Korean == lang.language)
            {
                goLanguageKOR.SetActive(true);
            }


            if ( DLL_Common.Enums.SystemLanguage.Japanese == lang.language)
            {
                goLanguageJPN.SetActive(true);
            }
        }
        
        MyUserData.instance.RemoveIntergration();
        GameManager.instance.SetGuest(OnlyGuest);
        
        ADManager.instance.Init(null);

        lbDesc = Util.FindChildRecursive(gameObject, "Label_Description").GetComponent<UILabel>();
        progress = Util.FindChildRecursive(gameObject, "Progress Bar").GetComponent<UIProgressBar>();
        ts = Util.FindChildRecursive(gameObject, "Idiocracy").GetComponent<TweenScale>();

        // The delegate names its method by a string, so renaming FinishedSplash would quietly
        // break the hook.
        EventDelegate ed = new EventDelegate(this, "FinishedSplash");
        ts.onFinished.Add(ed);

        lbVersion.text = string.Format("Ver. {0}", Application.version);
    }

    void FinishedSplash()
    {
        Util.FindChildRecursive(gameObject, "Title").SetActive(true);
        Util.FindChildRecursive(gameObject, "Idiocracy").SetActive(false);

        SoundManager.Instance.BGMOn_Name("BGM_1");

        // Started by name so that AssetBundleDownloadProcess can stop it with
        // StopCoroutine("ProcessLoading"); a stop by name works only on coroutines started by
        // name.
        StartCoroutine("ProcessLoading");
    }

    IEnumerator ProcessLoading()
    {
        yield return null;

        progress.value = 0f;

        Util.Log(RootURL);

        // After the status enumerator finishes, its Current holds the last yielded value, which is
        // read as the success flag.
        var Result = MessageManager.instance.CheckStatus(RootURL);
        yield return StartCoroutine(Result);

        if (Result.Current)
        {
            Util.Log(GameManager.instance.CDN_URL);

            SDKManager.Instance.Facebook_Init();
            SDKManager.Instance.Init_AppsFlyer();
            SDKManager.Instance.Init_PushNotification();

            if (string.IsNullOrEmpty(GameManager.instance.CountryCode))
            {
                SDKManager.Instance.GetLocalInfo();

                // Waits one frame at a time with no limit until GetLocalInfo has set the country
                // code.
                while (string.IsNullOrEmpty(GameManager.instance.CountryCode))
                {
                    yield return null;
                }
            }
            // The GUID and then all bundles, with ConfigData loaded from them, are complete before
            // billing info is requested.
            yield return (StartCoroutine(SDKManager.Instance.CreateGUID()));
            yield return (StartCoroutine(AssetBundleDownloadProcess()));

            Util.Log("Set_IAP_Info 1111111111111111");
            SDKManager.Instance.Set_IAP_Info();

            while(!SDKManager.Instance.CompleteBillingInfo)
            {
                yield return null;
            }

            Util.Log("Set_IAP_Info 222222222222222");

            Util.Log(RootURL);
            if (!string.IsNullOrEmpty(GameManager.instance.RootRedirectURL))
            {
                Util.Log("Redirect");
                MessageManager.instance.ServerLogin(GameManager.instance.RootRedirectURL, string.Empty);
            }
            else
            {
                Util.Log("Normal");
                MessageManager.instance.ServerLogin(RootURL, string.Empty);
            }

            lbDesc.text = Util.GetCaption("caption_system_0020");

            progress.value = 0.5f;

            Util.Log(MessageManager.instance.lobbyuri);
            // The bar moves 0.01 per frame from 0.5 and stops at 0.8, so it fills in about 30
            // frames and then holds there until the lobby URI arrives.
            while (string.IsNullOrEmpty(MessageManager.instance.lobbyuri))
            {
                if (progress.value < 0.8f)
                    progress.value += 0.01f;
                else
                    progress.value = 0.8f;

                yield return null;
            }

            progress.value = 0.8f;

            WebSocketManager.instance.Connect(string.Format("ws://{0}/", MessageManager.instance.lobbyuri));

            // The last fifth of the bar, from 0.8 to 1.0, moves forward while the websocket
            // reaches the lobby state.
            while (!WebSocketManager.instance.IsLobbyState())
            {
                if (progress.value < 1f)
                    progress.value += 0.01f;
                else
                    progress.value = 1f;

                yield return null;
            }

            progress.value = 1f;
        }
        else
        {
            // On failure only a log is written, and the bar stays at 0.
            Debug.Log("접속실패");
        }

        yield return null;
    }

    IEnumerator AssetBundleDownloadProcess()
    {
        WWW www = new WWW(GameManager.instance.CDN_URL);

        Util.Log(GameManager.instance.CDN_URL, LogOption.log, "FFFFFF");

        yield return www;
        DLL_Common.VersionControls.AssetFileListContext assetContext;

        if (www.error == null)
        {
            assetContext = Newtonsoft.Json.JsonConvert.DeserializeObject<DLL_Common.VersionControls.AssetFileListContext>(www.text);

            int assetSumCount = assetContext.assetbundles.Count;
            int indexCount = 1;

            foreach(var item in assetContext.assetbundles)
            {
                // Set before each bundle downloads, so bundles fill the first half of the bar; for
                // example, bundle 3 of 4 shows 3/4 × 0.5 = 0.375.
                progress.value = (float)indexCount / (float)assetSumCount * 0.5f;
                lbDesc.text = string.Format(Util.GetCaption("caption_system_0019"), indexCount, assetSumCount);
                Util.Log(item.uri, LogOption.log, "FFFFFF");
                Util.Log(item.version.ToString(), LogOption.log, "FFFFFF");
                yield return StartCoroutine(AssetBundleManager_PD.Instance.AssetBundleDownload_WWW(item.uri, item.version, item.assetname));
                indexCount++;
            }

            progress.value = 0.5f;

            // Runs only after every listed bundle has been downloaded.
            ConfigData.InitConfigData();
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_system_0005"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").SendMessage("SetTitle",Util.GetCaption("caption_system_0010"), SendMessageOptions.DontRequireReceiver);
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("caption_system_0011"), string.Empty);
            // Shows the error popup and stops the outer loading by name, so no login is attempted.
            StopCoroutine("ProcessLoading");
        }

        // Runs on both the success and error paths, so the request is disposed either way.
        www.Dispose();

        yield return null;
    }
}

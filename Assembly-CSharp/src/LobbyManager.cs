/*
 * Acts as the lobby scene's hub: a lazily created singleton whose public methods, mostly button
 * handlers, open named pages through PageManager. On Awake it makes sure a GameManager object
 * exists, instantiating the GameManager prefab from Resources when no object carries that tag.
 * Server notices about adventure tasks become guide or today popups and bottom completion notices.
 * A rewarded-ad chest opening runs in three steps: a yes/no handler shows the Loading_AD page and
 * the ad, then a completion callback closes that page and either opens Popup_Gacha and reports the
 * view to the server or shows a failure popup.
 */
using UnityEngine;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.Adventure;
using DLL_Common.Protocol.Lobby;
using DLL_DataTables.Adventure;

public class LobbyManager : MonoBehaviour
{
    private static LobbyManager _instance = null;
    
    public static LobbyManager Instance
    {
        get
        {
            // The UnityEngine.Object bool conversion also treats a destroyed component as false,
            // so a stale reference triggers the scene search too and, failing that, the creation
            // of a fresh LobbyManager object.
            if(!_instance)
            {
                _instance = FindObjectOfType(typeof(LobbyManager)) as LobbyManager;
                if (!_instance)
                {
                    GameObject manager = new GameObject(); 
                    manager.name = "LobbyManager";
                    _instance = manager.AddComponent(typeof(LobbyManager)) as LobbyManager;
                }
            }
            return _instance; 			
        }
    }

    void Awake()
    {
        GameObject gameManager = GameObject.FindGameObjectWithTag("GameManager");
        // GameManager.instance.Init is called only when this branch creates the prefab instance; a
        // GameManager that already carries the tag is left as it is.
        if(gameManager == null)
        {
            Debug.LogWarning("GameManager MAKE");
            GameObject resourcesGameManager = Resources.Load( "GameManager" ) as GameObject;
            GameObject goGameManager = GameObject.Instantiate(resourcesGameManager) as GameObject;
            goGameManager.name = "GameManager";
            GameManager.instance.Init();
        }
        
        Application.runInBackground = true;
    }

	// Use this for initialization
	void Start ()
    {
        Resources.UnloadUnusedAssets();
    }
    
    public void JoinIngame()
    {
        // Players with a league grade above zero get the ranking loading popup, and grade 0 or
        // below opens the plain Loading page, e.g. lg_grade 0 opens "Loading".
        if (MyUserData.instance.srvData.leagueSummary.lg_grade > 0)
        {
            PageManager.Instance.OpenPage("Popup_Ranking_Loading", string.Empty);
        }
        else
        {
            PageManager.Instance.OpenPage("Loading", string.Empty);
        }
    }

    public void Option()
    {
        PageManager.Instance.OpenPage("Popup_Option", string.Empty);
    }

    public void Mailbox()
    {        
        PageManager.Instance.OpenPage("Popup_Mailbox", string.Empty);
    }

    public void Adventure()
    {   
        PageManager.Instance.OpenPage("Popup_Adventure", string.Empty);
    }

    public void Leaderboard()
    {
        PageManager.Instance.OpenPage("Popup_Leaderboard", string.Empty);
    }

    public void Profile()
    {
        // Passes the player's own uid as the page parameter, so the profile popup opens on the
        // local account.
        PageManager.Instance.OpenPageParam<long>("Popup_Profile", MyUserData.instance.srvData.accPrimeIf.uid);
    }

    public void Battleboard()
    {
        PageManager.Instance.OpenPage("Popup_Battleboard", string.Empty);
    }

    public void ShopGolds()
    {
    }
    

    public void ShopGems()
    {
    }

    public void ShopFreeRums()
    {
        PageManager.Instance.OpenPage("Popup_FreeRums", string.Empty);
    }

    public void SetRums(int _value)
    {
    }

    public void GetRums(int _value)
    {
    }

    public void Notice_Adventure_FoundAndFirstDone(Notice_Adventure_FoundAndFirstDone _res)
    {
        // Record tasks open the guide popup and daily tasks open the today popup. Other
        // categories open nothing.
        foreach(PerformAdventureTaskCli task in _res.poup_list)
        {
            if(task.category == AdventureCategory.record)
            {
                PageManager.Instance.OpenPageParam<PerformAdventureTaskCli>("Popup_Adventure_Guide", task);                
            }

            if(task.category == AdventureCategory.daily)
            {
                PageManager.Instance.OpenPageParam<PerformAdventureTaskCli>("Popup_Adventure_Today", task);
            }
        }

        // Each completed daily or record task shows a COMPLETE bottom notice built from the table
        // row found by its curqidx. The title caption is used as it is, and the sub caption serves
        // as a format string that receives times as {0}. A task whose row is missing shows
        // nothing, because continue moves on to the next task.
        foreach (PerformAdventureTaskCli task in _res.adventure_done_list)
        {
            if (task.category == AdventureCategory.daily)
            {
                AdventureDaily dailyDesc = ConfigData.theAdventureDataTable.DT_AdventureDaily.Find(p => p.idx == task.curqidx);

                if (dailyDesc == null)
                    continue;

                LobbyGUIManager.Instance.SetNoticeBottom(LobbyGUIManager.NoticeMini.NoticeType.COMPLETE, Util.GetCaption(dailyDesc.descTitle), string.Format(Util.GetCaption(dailyDesc.descSub), dailyDesc.times));
            }
            
            if (task.category == AdventureCategory.record)
            {
                AdventureRecord recordDesc = ConfigData.theAdventureDataTable.DT_AdventureRecord.Find(p => p.idx == task.curqidx);

                if (recordDesc == null)
                    continue;

                LobbyGUIManager.Instance.SetNoticeBottom(LobbyGUIManager.NoticeMini.NoticeType.COMPLETE, Util.GetCaption(recordDesc.descTitle), string.Format(Util.GetCaption(recordDesc.descSub), recordDesc.times));
            }
        }
    }

    public void OnClickADYesNo_OpenChestCombo(bool _value)
    {
        // Declining does nothing. Accepting covers the screen with Loading_AD before the ad starts
        // and hands ADManager the matching completion callback; the three OpenChest handlers
        // differ only in that callback.
        if (_value)
        {
            PageManager.Instance.OpenPage("Loading_AD", string.Empty);
            ADManager.instance.Show(OnCompleteAD_OpenChestCombo, true);
        }
    }

    public void OnClickADYesNo_OpenChestKo(bool _value)
    {
        if (_value)
        {
            PageManager.Instance.OpenPage("Loading_AD", string.Empty);
            ADManager.instance.Show(OnCompleteAD_OpenChestKo, true);
        }
    }

    public void OnClickADYesNo_OpenChestBoss(bool _value)
    {
        if (_value)
        {
            PageManager.Instance.OpenPage("Loading_AD", string.Empty);
            ADManager.instance.Show(OnCompleteAD_OpenChestBoss, true);
        }
    }

    void OnCompleteAD_OpenChestCombo(bool _value)
    {
        // Loading_AD is closed first whatever the result; that page also closes itself once its
        // own AutoClose wait ends.
        PageManager.Instance.ClosePage("Loading_AD");

        if (_value)
        {
            PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);
            // On success the gacha popup opens and the server is told which chest ad was viewed,
            // here ViewAdType.OpenChestCombo; the other two callbacks send OpenChestKo and
            // OpenChestBoss.
            WebSocketStateLobby.Instance.Request_ViewAd_Take(DLL_Common.UserAssets.ViewAdType.OpenChestCombo);
        }
        else
        {
            // A false result opens the shared Popup_Common0 with a caption and sets only its first
            // button label, passing an empty string for the second.
            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_all_303"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
    }

    void OnCompleteAD_OpenChestKo(bool _value)
    {
        PageManager.Instance.ClosePage("Loading_AD");

        if (_value)
        {
            PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);
            WebSocketStateLobby.Instance.Request_ViewAd_Take(DLL_Common.UserAssets.ViewAdType.OpenChestKo);
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_all_303"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
    }

    void OnCompleteAD_OpenChestBoss(bool _value)
    {
        PageManager.Instance.ClosePage("Loading_AD");

        if (_value)
        {
            PageManager.Instance.OpenPage("Popup_Gacha", string.Empty);
            WebSocketStateLobby.Instance.Request_ViewAd_Take(DLL_Common.UserAssets.ViewAdType.OpenChestBoss);
        }
        else
        {
            PageManager.Instance.OpenPage("Popup_Common0", Util.GetCaption("caption_all_303"));
            PageManager.Instance.GetPageGameObject("Popup_Common0").GetComponent<PageController_Lobby_Popup_Common0>().SetButton(Util.GetCaption("common_popup_btn01"), string.Empty);
        }
    }    
}

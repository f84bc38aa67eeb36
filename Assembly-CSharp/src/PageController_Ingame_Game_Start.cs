/*
 * Runs the pre-match intro that shows both players' bounty, win streak, nickname and the map's
 * round limit. It also moves the two captains from their intro slots onto their board tiles.
 * SetPageData stores the Notice_BeReadyGame, places the captains and plays the start clip for
 * whoever moves first. OnCompleteAnimPage then tweens both captains to their tiles, and
 * ArriveCaptain starts their fall animations. OnCompleteCaptainFall snaps them to the tiles and
 * closes the page. Close finishes any running tweens, resets sorting and positions, then passes
 * the stored notice to the registered delegate.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using DLL_DataTables.BattleBoards;
using DG.Tweening;

public class PageController_Ingame_Game_Start : PageController
{
    Animator animator;
    /// <summary>
    /// Notice stored by SetPageData and read by every later step, including the delegate call in
    /// Close.
    /// </summary>
    Notice_BeReadyGame data;

    public DeleGenericOneParam<Notice_BeReadyGame> dele;

    protected override void Awake()
    {
        base.Awake();

        animator = gameObject.GetComponentInChildren<Animator>();
    }

    protected override void Open(int _pageCount)
    {
        StopAllCoroutines();
        SoundManager.Instance.PlayEffect_ID("EF_9", false);
        PageCount = _pageCount;
    }

    public override void Close()
    {
        // Completing the tweens jumps both captains to their end positions, so closing mid-move
        // still leaves them on their tiles.
        twMe.Complete();
        twYou.Complete();

        GameGUIManager.Instance.Start_Fall_Idle_Captain_Me();
        GameGUIManager.Instance.Start_Fall_Idle_Captain_You();

        // Returns the captains to their normal drawing order, with mine one above the opponent's.
        GameGUIManager.Instance.GetTransformCaptainMe().GetComponent<UIPanel>().sortingOrder = 51;
        GameGUIManager.Instance.GetTransformCaptainYou().GetComponent<UIPanel>().sortingOrder = 50;

        foreach (var info_n in data.playerinfolist)
            GameGUIManager.Instance.DirectMoveCaptain(info_n.primeinfo.uid, info_n.primeinfo.tileidx);

        base.Close();

        // The delegate runs after base.Close, so the receiver gets the notice once the page itself
        // has closed.
        if (dele != null)
        {
            dele(data);
        }

        StopAllCoroutines();
    }

    public override void PageRefresh(string _name)
    {
        SetDisplay();
    }

    void SetDisplay()
    {
    }

    void SetPageData(Notice_BeReadyGame _notice)
    {
        data = _notice;

        GameGUIManager.Instance.Start_Idle_Captain_Me();
        GameGUIManager.Instance.Start_Idle_Captain_You();


        var trans_me = Util.FindChildRecursive(transform, "me_character");
        var trans_you = Util.FindChildRecursive(transform, "other_character");

        // Raises both captains' sorting order during the intro so they draw over the page, mine
        // one step above the opponent's.
        GameGUIManager.Instance.GetTransformCaptainMe().GetComponent<UIPanel>().sortingOrder = 251;
        GameGUIManager.Instance.GetTransformCaptainYou().GetComponent<UIPanel>().sortingOrder = 250;

        // The first player in turnOrders takes the "me_character" slot. If the opponent moves
        // first, the two positions are swapped.
        if( data.turnOrders[0].uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.GetTransformCaptainMe().localPosition = Util.GetPosLocal(trans_me);
            GameGUIManager.Instance.GetTransformCaptainYou().localPosition = Util.GetPosLocal(trans_you);
        }
        else
        {
            GameGUIManager.Instance.GetTransformCaptainMe().localPosition = Util.GetPosLocal(trans_you);
            GameGUIManager.Instance.GetTransformCaptainYou().localPosition = Util.GetPosLocal(trans_me);
        }

        var trans_my = Util.FindChildRecursive(gameObject, "me");
        var trans_other = Util.FindChildRecursive(gameObject, "other");
        string captain_me = string.Empty;
        string captain_you = string.Empty;

        string nickName_me = string.Empty;
        string nickName_you = string.Empty;

        foreach (var player_n in data.playerinfolist)
        {

            // Players are split by comparing uid with the local account. Any entry that is not
            // mine fills the opponent's side.
            if (player_n.primeinfo.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
            {
                captain_me = 
                    $"captain_{player_n.deck.captainSlots[0].card_idx.ToString()}_thumnail";
                
                nickName_me = player_n.primeinfo.nickname;

                Util.FindChildRecursive(trans_my, "Label_Bounty").GetComponent<UILabel>().text = player_n.primeinfo.btpt.ToString();
                Util.FindChildRecursive(trans_my, "Label_wins_Num").GetComponent<UILabel>().text = player_n.primeinfo.streakwin.ToString();
            }
            else
            {
                captain_you =
                    $"captain_{player_n.deck.captainSlots[0].card_idx.ToString()}_thumnail";

                nickName_you = player_n.primeinfo.nickname;

                Util.FindChildRecursive(trans_other, "Label_Bounty").GetComponent<UILabel>().text = player_n.primeinfo.btpt.ToString();
                Util.FindChildRecursive(trans_other, "Label_wins_Num").GetComponent<UILabel>().text = player_n.primeinfo.streakwin.ToString();
            }
        }

        // The round limit comes from the battle map whose tilelist_key matches the notice. It is
        // written into the "ingame_maxround" caption format.
        BattleMapDesc bmd = ConfigData.theBattleBoardDataTable.map_list.Find(p => p.tilelist_key == _notice.tilelist_key);

        Util.FindChildRecursive(gameObject, "Label_RoundNum").GetComponent<UILabel>().text = string.Format(Util.GetCaption("ingame_maxround"), bmd.max_round);
        Util.FindChildRecursive(gameObject, "Label_RoundNum02").GetComponent<UILabel>().text = string.Format(Util.GetCaption("ingame_maxround"), bmd.max_round);

        Util.FindChildRecursive(trans_my, "Label_CaptainName").GetComponent<UILabel>().text = nickName_me;
        Util.FindChildRecursive(trans_other, "Label_CaptainName").GetComponent<UILabel>().text = nickName_you;

        DisplayStart(_notice.turnOrders[0].uid);
    }

    void SetPageDele(DeleGenericOneParam<Notice_BeReadyGame> _dele)
    {
        dele = _dele;
    }

    public void OnClickClose()
    {
    }

    void DisplayStart(long _turn)
    {
        if (_turn == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            // The first mover's captain is mirrored horizontally by a negative x scale, and the
            // matching start clip plays: display1 for me, display2 for the opponent.
            GameGUIManager.Instance.GetTransformCaptainMe().localScale = new Vector3(-1f, 1f, 1f);
            animator.Play("display1", 0, 0);
        }
        else
        {
            GameGUIManager.Instance.GetTransformCaptainYou().localScale = new Vector3(-1f, 1f, 1f);
            animator.Play("display2", 0, 0);
        }
    }
    private void OnCompleteAnimPage(string _name)
    {
        // Drops the sorting orders back to 51/50 now that the intro clip is over.
        GameGUIManager.Instance.GetTransformCaptainMe().GetComponent<UIPanel>().sortingOrder = 51;
        GameGUIManager.Instance.GetTransformCaptainYou().GetComponent<UIPanel>().sortingOrder = 50;

        GameGUIManager.Instance.Start_Scale_Captain_Me();
        GameGUIManager.Instance.Start_Scale_Captain_You();


        foreach (var info_n in data.playerinfolist)
        {

            if (info_n.primeinfo.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
            {
                // Only my captain's tween calls ArriveCaptain on completion. Both tweens take 0.3
                // seconds, so one callback starts the fall for both captains.
                twMe = GameGUIManager.Instance.GetTransformCaptainMe().DOLocalMove
                    (GameGUIManager.Instance.GetPosTileCaptainMe(info_n.primeinfo.tileidx), 0.3f)
                        .SetEase(Ease.OutQuad).OnComplete(ArriveCaptain);
            }
            else
            {
                twYou = GameGUIManager.Instance.GetTransformCaptainYou().DOLocalMove
                    (GameGUIManager.Instance.GetPosTileCaptainYou(info_n.primeinfo.tileidx), 0.3f)
                        .SetEase(Ease.OutQuad);
            }
        }
    }

    /// <summary>
    /// Tweens kept so that Close can force them to finish.
    /// </summary>
    Tweener twMe;
    Tweener twYou;

    void ArriveCaptain()
    {
        GameGUIManager.Instance.Start_Fall_Captain_Me();
        GameGUIManager.Instance.Start_Fall_Captain_You();
    }

    void OnCompleteCaptainFall()
    {
        // Guard so the snap and close run only once, even if this is reached more than once.
        if (once == true)
        {
            return;
        }

        once = true;

        foreach (var info_n in data.playerinfolist)
        {
            GameGUIManager.Instance.DirectMoveCaptain(info_n.primeinfo.uid, info_n.primeinfo.tileidx);
        }

        //close page
        PageManager.Instance.ClosePage(gameObject.name);
    }

    bool once = false;
}

/*
 * Plays a warp move for a received notice. It hides the in-game UI, locks the buttons and opens a
 * ship-skill page. Each later step then runs as the completion callback of the one before: warp
 * start, warp arrival, the notice's sub-notifications, and finally unlocking the buttons and
 * acknowledging. The stored notice is the state every step reads, and comparing its mover with the
 * local account's uid picks the _Me or _Other variant.
 */
using DLL_Common.Protocol.GameRoom;

public class Actor_Notice_WarpMovingAtOnce : Actor
{
    private Notice_WarpMovingAtOnce notice;

    public override void SetNotice<T>(T _notice)
    {
        this.notice = _notice as Notice_WarpMovingAtOnce;

        PlayActor();
    }

    protected override void PlayActor()
    {
        GameGUIManager.Instance.OnUseSkill_CaptainShip(notice.cidx);
            
        // 연출중에 기존 UI 가리기
        InGameManager.Instance.AllHide_UI();

        // 주사위 프리뷰 끔
        InGameManager.Instance.SetDicePreviewOff();

        // 주사위 버튼 끔
        GameGUIManager.Instance.AllButtonCancle();
        GameGUIManager.Instance.LockButtons();
        GameGUIManager.Instance.buttonManager.All_SIdle();

        // The notice goes to the page as its parameter, and the warp only starts after the page
        // signals completion.
        PageManager.Instance.OpenPageParam("Ingame_ShipSkill", notice, CompletePageNoti);
    }

    void CompletePageNoti()
    {
        // 연출중에 기존 UI 가리기
        InGameManager.Instance.AllHide_UI();

        // 워프 시작
        if (notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.WarpStart_Me(CompleteFreeMoveStart);
        }
        else
        {
            InGameManager.Instance.WarpStart_Other(CompleteFreeMoveStart);
        }
    }

    void CompleteFreeMoveStart()
    {
        // The same mover check repeats here so that start and arrival use the matching _Me or
        // _Other pair.
        if (notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.WarpArrive_Me(notice.totile, CompleteFreeMoveArrive);
        }
        else
        {
            InGameManager.Instance.WarpArrive_Other(notice.totile, CompleteFreeMoveArrive);
        }
    }

    void CompleteFreeMoveArrive()
    {
        // 나일 때만 타이틀 연출
        if (notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.ShowCaptainMeTitle();
        }

        // 노티피케이션
        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteMainNoti);
    }

    void CompleteMainNoti()
    {
        GameGUIManager.Instance.UnLockButtons();
        GameGUIManager.Instance.buttonManager.All_Idle_Able();

        // Buttons are re-enabled before acknowledging, and the acknowledgement passes the notice's
        // own bNeedAck flag and sequence number.
        this.CompleteNotification(this.notice.bNeedAck, this.notice.nSeq);
    }
}

/*
 * Plays the building of a fortress through InGameManager.SetBuild and records the builder
 * captain's tile combo at that moment. It then runs the sub-notices and the combo list. If the
 * tile's combo went up, it opens the combo page for that tile and then completes the notice with
 * its ack settings.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom; 

/// <summary>
/// 요새 건설 
/// </summary>
public class Actor_Notice_ReplyFortressBuildAsk_Build : Actor
{
    Notice_ReplyFortressBuildAsk_Build notice;

    TileController tc = null;
    int before_combo = 0;

    public override void SetNotice<T>(T _notice)
    {
        notice = _notice as Notice_ReplyFortressBuildAsk_Build;

        PlayActor();
    }

    protected virtual void PlayActor()
    {
        InGameManager.Instance.SetBuild(notice, CompleteMainNotice);

        // The builder's captain tile is looked up by side, and its combo is stored so
        // CompleteComboNotice can compare against it.
        if (notice.who == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainMe());
        }
        else
        {
            tc = TileManager.Instance.GetTileController(InGameManager.Instance.GetSeqCaptainOther());
        }

        before_combo = 0;
        if (null != tc)
        {
            before_combo = tc.combo;
        }
    }

    void CompleteMainNotice()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteNotilist);             
    }


    void CompleteNotilist()
    {
        GameNotificationManager.Instance.SubNotification(notice.fortressComboInfoList, CompleteComboNotice);
    }

    void CompleteComboNotice()
    {
        // The page opens only when the combo strictly increased. The entry is looked up by the
        // tile's seq, and it is passed to the page even when no entry matches.
        if (null != tc && tc.combo > before_combo)
        {

            FortressComboInfo fci = notice.fortressComboInfoList.Find(p => p.idx == tc.seq);
            PageManager.Instance.OpenPageParam<FortressComboInfo>("Ingame_Combo", fci, ComepleteComboPage);
        }
        else 
        {
            ComepleteComboPage();
        }
    }

    void ComepleteComboPage()
    {
        this.CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}

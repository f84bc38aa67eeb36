/*
 * Runs the boss fight in this order: the pre-fight sub-notices, the fight result, the boss-kill
 * effect only when bossKill is set, the post-fight sub-notices, and then the captain's move. The
 * move's callback unlocks the buttons and completes the notice with its ack flag and sequence
 * number.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;

/// <summary>
/// 몬스터 전투
/// </summary>
public class Actor_Notice_BossCombat : Actor
{
    private Notice_BossCombat notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = _notice as Notice_BossCombat;

        PlayActor();
    }

    protected override void PlayActor()
    {
        GameNotificationManager.Instance.SubNotification(notice.pre_notilist, CompleteSubNotice_Pre);
    }

    void CompleteSubNotice_Pre()
    {
        InGameManager.Instance.ResultBossFight(notice, CompleteMainNotice);
    }

    void CompleteMainNotice()
    {
        if( notice.bossKill) 
        {
            InGameManager.Instance.BossKill( CompleteBossNotice );
        }
        else 
        {
            CompleteBossNotice();
        }

    }

    void CompleteBossNotice()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNotice_Post);
    }

    void CompleteSubNotice_Post()
    {
        if (notice.slayer_dice.owner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.MoveCaptainEnter_Me(CompleteMoveEnter);
        }
        else
        {
            InGameManager.Instance.MoveCaptainEnter_Other(CompleteMoveEnter);
        }

        // The medal appears only if the boss survives and the slayer's roll is strictly higher.
        // For example, 5 against 3 gives a medal, but 4 against 4 does not. This runs right after
        // the move starts and does not wait for the move to finish.
        if (!notice.bossKill && notice.slayer_dice.ResultNo > notice.boss_dice.ResultNo) {
            GameGUIManager.Instance.BossMedalGet_Attack();
        }
    }

    void CompleteMoveEnter()
    {     
        GameGUIManager.Instance.UnLockButtons();

        this.CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}

/*
 * Plays the end of a game. It runs the sub-notices, then sets emotions and a sound for a draw, a
 * win or a loss. It clears effects and, on a KO, destroys all of the loser's buildings. Then it
 * shows InGameManager.EndGame and completes with the notice's ack settings.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom; 

/// <summary>
/// 게임종료통지 
/// </summary>
public class Actor_Notice_EndGame : Actor
{
    private Notice_EndGame notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = _notice as Notice_EndGame;

        PlayActor();
    }

    protected override void PlayActor()
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNoti);
    }

    void CompleteSubNoti()
    {
        // A draw is checked before the winner comparison, so a draw shows the losing emotion on
        // both sides and plays no sound.
        if (notice.bDraw)
        {
            InGameManager.Instance.SetEmotion_Me(Emotion.decision_lose);
            InGameManager.Instance.SetEmotion_Other(Emotion.decision_lose);
        }
        else if (notice.winner == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.SetEmotion_Me(Emotion.win);
            InGameManager.Instance.SetEmotion_Other(Emotion.decision_lose);
            SoundManager.Instance.PlayEffect_ID("EF_42", false);
        }
        else
        {
            InGameManager.Instance.SetEmotion_Me(Emotion.decision_lose);
            InGameManager.Instance.SetEmotion_Other(Emotion.win);
            SoundManager.Instance.PlayEffect_ID("EF_43", false);
        }

        InGameManager.Instance.RemoveAllEffect();

        // The loser is the first entry in pslist whose uid is not the winner's, so the list must
        // hold such a player. With no KO, the building step is skipped.
        if ( notice.endInfo.ko > 0)
        {
            Notice_EndGame.PlayerScoreNode loserNode = notice.pslist.Find(p => p.uid != notice.winner);
            InGameManager.Instance.AllDestroyBuild(loserNode.uid, CompleteAllBuildingDestroy);
        }
        else
        {
            CompleteAllBuildingDestroy();
        }
    }

    void CompleteAllBuildingDestroy()
    {
        InGameManager.Instance.EndGame(notice, CompleteMainNoti);
    }

    void CompleteMainNoti()
    {
        this.CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}

/*
 * Plays a captain fight as a chain of callbacks. The pre-fight sub-notices come first, then the
 * fight result shown from the local player's side, then the post-fight sub-notices. After those,
 * emotions are set for both captains and the tile changes owner. The combo lists run next, then
 * the demolish list, and then the buttons unlock and the notice completes.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom;
using Newtonsoft.Json.Linq;

/// <summary>
/// 캡틴 전투
/// </summary>
public class Actor_Notice_CaptainCombat : Actor
{
    Notice_CaptainCombat notice;

	public override void SetNotice<T>(T _notice)
	{
        notice = _notice as Notice_CaptainCombat;

		PlayActor ();
	}

    protected override void PlayActor()
    {
        GameNotificationManager.Instance.SubNotification(notice.pre_notilist, CompleteSubPreNotification);        
    }

    void CompleteSubPreNotification()
    {
        // FightCaptainResult always takes the local player's values first. When the local user is
        // the defender, the defender's dice and HP go in the first slots and the offender's go
        // second.
        if (notice.offencer.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.FightCaptainResult(notice.offencer.diceInfo.ResultNo, notice.defender.diceInfo.ResultNo, notice.offencer.curHP, notice.defender.curHP, notice.totdmg, CompleteMainNotification);
        }
        else
        {
            InGameManager.Instance.FightCaptainResult(notice.defender.diceInfo.ResultNo, notice.offencer.diceInfo.ResultNo, notice.defender.curHP, notice.offencer.curHP, notice.totdmg, CompleteMainNotification);
        }
    }


    void CompleteMainNotification( )
    {
        GameNotificationManager.Instance.SubNotification( notice.notilist, CompletePostNotification );
    }

    void CompletePostNotification( )
    {
        // The result codes are 0 for a draw, 1 for an attacker win and 2 for a defender win. The
        // emotions are swapped depending on whether the local user attacked. Any other code leaves
        // both emotions as they are.
        if (notice.offencer.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            if (notice.result == 0)
            {
                //무승부
                InGameManager.Instance.SetEmotion_Me(Emotion.fluster);
                InGameManager.Instance.SetEmotion_Other(Emotion.fluster);
            }
            if (notice.result == 1)
            {
                //공격자 승
                InGameManager.Instance.SetEmotion_Me(Emotion.sarcasm);
                InGameManager.Instance.SetEmotion_Other(Emotion.disappointment);
            }
            if (notice.result == 2)
            {
                //방어자 승
                InGameManager.Instance.SetEmotion_Me(Emotion.disappointment);
                InGameManager.Instance.SetEmotion_Other(Emotion.sarcasm);
            }
        }
        else
        {
            if (notice.result == 0)
            {
                //무승부
                InGameManager.Instance.SetEmotion_Me(Emotion.fluster);
                InGameManager.Instance.SetEmotion_Other(Emotion.fluster);
            }
            if (notice.result == 1)
            {
                //공격자 승
                InGameManager.Instance.SetEmotion_Me(Emotion.disappointment);
                InGameManager.Instance.SetEmotion_Other(Emotion.sarcasm);
            }
            if (notice.result == 2)
            {
                //방어자 승
                InGameManager.Instance.SetEmotion_Me(Emotion.sarcasm);
                InGameManager.Instance.SetEmotion_Other(Emotion.disappointment);
            }
        }

        //상대방성 무력화
        TileManager.Instance.SetChangeOwnerTile(notice.onwer, notice.tileidx, null);

        CompleteWinning();
    }

    void CompleteWinning()
    { 
        // The giver's combo list has no callback, so the chain continues only from the callback of
        // the receiver's list.
        GameNotificationManager.Instance.SubNotification(notice.giver_fortressComboInfoList, null);        
        GameNotificationManager.Instance.SubNotification(notice.receiver_fortressComboInfoList, CompleteCombo);
    }

    void CompleteCombo()
    {
        GameNotificationManager.Instance.SubNotification(notice.demolish_list, CompleteDestroyBuilding);
    }

    void CompleteDestroyBuilding()
    {
        GameGUIManager.Instance.UnLockButtons();

        // Buttons are unlocked just before completion, because the actor is destroyed in that
        // step.
        this.CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}

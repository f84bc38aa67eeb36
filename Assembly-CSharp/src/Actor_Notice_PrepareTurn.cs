/*
 * Handles the start of a new turn. It sets the round, then runs the alarm, reactive and general
 * sub-notices in that order. It records the highest tile combo before the fortress combo updates
 * are applied. The combo page opens only when an update goes past that record. After the demolish
 * list, the captain title shows, and the turn buttons reset when the turn belongs to the local
 * user.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom; 
using Newtonsoft.Json.Linq;

/// <summary>
/// Notice_PrepareTurn 이 왔을 때 
/// 턴이바뀐것을 통지 
/// </summary>
public class Actor_Notice_PrepareTurn : Actor 
{
    Notice_PrepareTurn notice;
    int maxCombo;
    
    public override void SetNotice<T>(T _notice)
    {
        notice = _notice as Notice_PrepareTurn;

        // The baseline is reset for each notice, so a value from an earlier turn cannot block the
        // combo page.
        maxCombo = 0;

        PlayActor();
    }

    protected override void PlayActor()
	{
		InGameManager.Instance.SetRound( notice.curTurn , notice.curRound );
        GameNotificationManager.Instance.SubNotification(notice.alarm_list, CompleteAlarmNotification);
	}

    void CompleteAlarmNotification() 
    {
        GameNotificationManager.Instance.SubNotification( notice.reactive_notilist , CompleteReActiveNotification ); 
    }

    void CompleteReActiveNotification()
    {        
        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNotification);
    }

    void CompleteSubNotification() 
    {
        // The baseline is read after the general sub-notices but before the fortress combo updates
        // are applied.
        foreach (TileController tc in TileManager.Instance.lsTiles) 
        {
            if (maxCombo < tc.combo) 
            {
                maxCombo = tc.combo;
            }
        }

        GameNotificationManager.Instance.SubNotification(notice.fortcomboupdatelist, CompleteComboNotification);
    }

    void CompleteComboNotification()
    {
        long uid = 0;
        int combo = 0;
        int idx = 0;
        // This picks the single highest combo across all users, and ties keep the first one found.
        // For example, nodes with combos 2 and 3 select the node with combo 3.
        foreach (var dic in notice.fortcomboupdatelist) 
        {
            foreach (var node in dic.Value) 
            {
                if (combo < node.combo) 
                {
                    uid = dic.Key;
                    combo = node.combo;
                    idx = node.idx;
                }
            }
        }

        // uid stays 0 unless some node has a combo above 0. The page opens only when that best
        // combo is strictly higher than the turn's earlier maximum.
        if (uid > 0 && combo > maxCombo)
        {
            FortressComboInfo fci = notice.fortcomboupdatelist[uid].Find(p => p.idx == idx);
            if (fci != null)
            {
                PageManager.Instance.OpenPageParam<FortressComboInfo>("Ingame_Combo", fci, CompleteComboPage);
            }
            else
            {
                CompleteComboPage();
            }
        }
        else 
        {
            CompleteComboPage();
        }
    }

    void CompleteComboPage()
    {
        GameNotificationManager.Instance.SubNotification(notice.demolish_list, CompleteDemolishNotification);
    }

    void CompleteDemolishNotification() 
    {
        GameGUIManager.Instance.ShowCaptainMeTitle();

        // Only the local player's turn resets the button states.
        if( notice.uid == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid )
        {
            GameGUIManager.Instance.buttonManager.ResetMyTurn();
        }
        
        this.CompleteNotification(notice.bNeedAck, notice.nSeq);

    }
}

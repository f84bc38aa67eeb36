/*
 * Shows the one-on-one match result and completes at once without an ack. It then moves the game
 * socket manager into its end-game state.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom; 

/// <summary>
/// 게임결과 - 일대일 매치의 결과 표시 
/// </summary>
public class Actor_Notice_GameResult : Actor 
{ 
    private Notice_GameResult notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = _notice as Notice_GameResult;
        PlayActor();
    }

    protected override void PlayActor()
    {
        InGameManager.Instance.GameResult(notice);
        CompleteMainNoti();
    }

    void CompleteMainNoti()
    {
        this.CompleteNotification(false , 0);
        // Unity's Destroy is deferred to the end of the frame, so this line still runs after
        // CompleteNotification.
        MonoSingleton<WebSocketGameManager>.instance.ChangeState(WebSocketGameStateEndGame.Instance);
    }
}

/*
 * Plays the match-start sequence through InGameManager.IngameMatch. When that finishes, it sends a
 * ready-game request and completes without an ack.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom; 

/// <summary>
/// Notice_BeReadyGame 이 왔을 때 
/// </summary>
public class Actor_Notice_BeReadyGame : Actor
{
    Notice_BeReadyGame notice;

    public override void SetNotice<T>(T _notice)
    {
        notice = _notice as Notice_BeReadyGame;

        PlayActor();
    }

    protected override void PlayActor()
    {
        InGameManager.Instance.IngameMatch(notice, CompleteMainNoti);
    }

    void CompleteMainNoti()
    {
        WebSocketGameStateReady.Instance.Request_ReadyGame();
        this.CompleteNotification(false, 0);
    }
}

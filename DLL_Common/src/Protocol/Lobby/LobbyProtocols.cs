/*
 * Declares the lobby leaderboard tabs and a second LeagueState. Here Calculate is 2, whereas
 * Enums.LeagueState.Calculate is 1.
 */
using DLL_Common.Enums.GameRoom;
using DLL_Common.Enums;

namespace DLL_Common.Protocol.Lobby
{
    public enum LeaderBoardTabType
    {
        None = 0,
        BTPT,
        League,
        KOWins,
        StraightWins,
        BossKill        
    }

    public enum LeagueState
    {
        None = 0,
        Normal,
        Calculate
    }  
}

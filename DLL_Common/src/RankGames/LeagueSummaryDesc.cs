/*
 * Carries a player's league score and grade; Response_CheckIn sends one.
 */
using DLL_Common.UserAssets;

namespace DLL_Common.RankGames
{
    public class LeagueSummaryDesc
    {
        public int lg_btpt;        
        public int lg_grade;
    }
}

/*
 * Holds a bounty range for each board grade and win streak rows, each row giving win_start, a
 * bonus_BTPT int and a float gold multiplier.
 */
using System.Collections.Generic;

namespace DLL_DataTables.RankGames
{
    public class BattleBoardGradeInfo
    {
        public int gradeidx;
        public int startBounty;
        public int endBounty;
    }

    public class RankGame_WinStreak_RewardInfo
    {
        public int win_start;
        public int bonus_BTPT;
        public float bonus_Gold_multiple;
    }

    public class RankGame_RankRules_DataTable
    {
        public List<BattleBoardGradeInfo> bb_grade_list;
        public List<RankGame_WinStreak_RewardInfo> winstreak_reward_list;
    }
}

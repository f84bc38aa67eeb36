/*
 * Holds league grade rows and reward rows. A grade's reward is a plain int, while each reward row
 * has an idx, a RewardType and two values.
 */
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_DataTables.League
{
    public class LeagueGrade
    {
        public int grade;
        public string league_name;
        public string icon;
        public int reward;
    }

    public class LeagueReward
    {
        public int idx;
        public RewardType reward_t;
        public int reward_v1;
        public int reward_v2;
    }

    public class LeagueTable
    {
        public List<LeagueGrade> league_grade;
        public List<LeagueReward> reward_list;
    }
}

/*
 * Daily and record adventure rows share AdventureCommon's columns and differ only by the list that
 * holds them, while rewards sit in their own list as a type plus two int values.
 */
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_DataTables.Adventure
{
    public class AdventureCommon
    {
        public int idx;
        public string descTitle;
        public string descSub;
        public int times;
        public int reward_idx;
    }

    public class AdventureDaily : AdventureCommon
    {
    }

    public class AdventureRecord : AdventureCommon
    {
    }

    public class AdventureReward
    {
        public int idx;
        public RewardType type;
        public int v1;
        public int v2;
    }

    public class AdventureDataTable
    {
        public List<AdventureDaily> DT_AdventureDaily;
        public List<AdventureRecord> DT_AdventureRecord;
        public List<AdventureReward> DT_AdventureReward;
    }
}

/*
 * Holds bonus chest rows and looks one up by three keys.
 */
using System.Collections.Generic;

namespace DLL_DataTables.Rewards
{
    public class BonusChests_GamePointChestDesc
    {
        public int chidx;
    }

    public class BonusChests_RewardDesc
    {
        public int chidx;
        public int bbid;
        public int tcbox_id;
        public int needpoint;
    }

    public class BonusChestsDataTable
    {
        public List<BonusChests_GamePointChestDesc> gpChest_List;
        public List<BonusChests_RewardDesc> reward_list;

        public BonusChests_RewardDesc getRewardDesc(int chidx, int bbid, int tcbox_idx)
        {
            // List.Find returns the first row whose chidx, bbid and tcbox_id all match, or null
            // when none does. For example, (2, 1, 5) returns the first row with chidx 2, bbid 1
            // and tcbox_id 5.
            return reward_list.Find(p => p.chidx == chidx && p.bbid == bbid && p.tcbox_id == tcbox_idx);
        }
    }
}

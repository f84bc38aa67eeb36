/*
 * Loads attendance rewards as one flat list, each row keyed by board_idx and day with a reward
 * type and two values.
 */
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_DataTables.Attendance
{
    public class AttendanceDesc
    {
        public int board_idx;
        public int day;
        public RewardType reward_type;
        public int reward_v1;
        public int reward_v2;
    }

    public class AttendanceTable
    {
        public List<AttendanceDesc> attendance_list;
    }
}

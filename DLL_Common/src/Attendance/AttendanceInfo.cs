namespace DLL_Common.Attendance
{
    /// <summary>
    /// 출석판 하루 칸: 출석했는지(check), 보상을 받았는지(take)
    /// </summary>
    public class AttendanceInfo
    {
        public int day;
        public bool check;
        public bool take;
    }
}

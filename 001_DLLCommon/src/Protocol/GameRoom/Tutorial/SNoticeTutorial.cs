using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

namespace DLL_Common.Protocol.GameRoom.Tutorial
{
    public class SNotice_Tutorial_PopUp : SkillEffectNotification
    {
        public int tuto_step;
        public int instep;
        public int popup_step;

        public SNotice_Tutorial_PopUp()
        {
            pID = (int)GameRoomProtocolType.SNotice_Tutorial_PopUp;
        }
    }

    public class SNotice_Round_Alarm : SkillEffectNotification
    {
        public int curround;
        public int maxround;

        public SNotice_Round_Alarm()
        {
            pID = (int)GameRoomProtocolType.SNotice_Round_Alarm;
        }
    }
}

/*
 * Adds two room notices on the skill-effect base: one with three tutorial step numbers, the other
 * with the current and maximum round.
 */
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;

namespace DLL_Common.Protocol.GameRoom.Tutorial
{
    public class SNotice_Tutorial_PopUp : SkillEffectNotification
    {
        public int tuto_step;
        public int instep;
        public int popup_step;
    }

    public class SNotice_Round_Alarm : SkillEffectNotification
    {
        public int curround;
        public int maxround;
    }
}

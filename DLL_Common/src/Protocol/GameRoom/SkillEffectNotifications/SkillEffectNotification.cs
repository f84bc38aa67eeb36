namespace DLL_Common.Protocol.GameRoom.SkillEffectNotifications
{
    /// <summary>
    /// 스킬 효과 알림(SNotice_*)의 기본. pID는 GameRoomProtocolType 값이다.
    /// </summary>
    public class SkillEffectNotification
    {
        public int pID;
    }
}

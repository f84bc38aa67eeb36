/*
 * Carries a captain-move skill effect: who moves and to which tile, with pID preset to
 * Captain_Move.
 */
namespace DLL_Common.Protocol.GameRoom.SkillEffectNotifications
{
    public class Snotice_Client_Captin_Move : SkillEffectNotification
    {
        public long who;
        public int tile;

        public Snotice_Client_Captin_Move()
        {
            pID = (int)GameRoomProtocolType.Captain_Move;
        }
    }
}

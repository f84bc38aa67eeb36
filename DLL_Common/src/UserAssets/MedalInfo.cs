namespace DLL_Common.UserAssets
{
    /// <summary>
    /// 게임에서 얻은 메달 수
    /// </summary>
    public class MedalInfo
    {
        public int ko;
        public int combo;
        public int takenBossMedals;
    }
}

using System;

namespace DLL_Common.Constraints
{
    /// <summary>
    /// 클라이언트와 서버가 같이 쓰는 고정 수치.
    /// </summary>
    public static class CommonConstraints
    {
        public const int Deck_CaptainSlot_Max = 1;
        public const int Deck_ShipSlot_Max = 1;
        public const int Deck_CrewSlot_Max = 3;
        public const int Deck_MDiceSlot_Max = 1;

        /// <summary>
        /// 럼 티켓 무료 충전 주기(초)
        /// </summary>
        public const long TC_Rum_AC_Time = 1800;

        public const long BaseValue_InGameGold = 1000;
        public const long BaseValue_InGameGold_Max = 3000;

        /// <summary>
        /// 누적 승수가 이 값일 때 앱 평가를 요청한다.
        /// </summary>
        public const int RateApp_CT_1 = 3;
        public const int RateApp_CT_2 = 10;
        public const int RateApp_CT_3 = 30;
        public const int RateApp_CT_4 = 50;
        public const int RateApp_CT_5 = 100;
        public const int RateApp_CT_6 = 200;

        public const int RankPoint_Max = 10000;

        /// <summary>
        /// 골드 100당 보석 1개, 남는 골드는 올림한다.
        /// </summary>
        public const int GoldPerGem = 100;

        public static int ConvertGoldIntoGem(int needGold)
        {
            return (int)Math.Ceiling(needGold / (double)GoldPerGem);
        }
    }
}

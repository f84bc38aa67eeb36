using DLL_Common.UserAssets;
using DLL_Common.Enums;

namespace DLL_Common.RankGames
{
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class MMRStatNode
    {
        public MMRStats_Key keyi;
        public long v;
        /// <summary>
        /// MMRStats_Key::추가콤보 쓰기를 했는데, 보유하고 있지 않아서 사용할 수 없습니다!
        /// </summary>
        public int remainusecnt; /* keyi==MMRStats_Key::추가콤보 일경우 이 내용 사용하고, 나머지는 여전히 0으로 넘김 */
    }

    /// <summary>
    /// .
    /// @CSDOC
    /// </summary>
    public class PlayerRankGameSummaryDesc
    {
        public long uid;
        /// <summary>
        /// BestPointBossScoreBaseTable::name;
        /// </summary>
        public string nick;
        /// <summary>
        /// BestPointBossScoreBaseTable::IDX;
        /// </summary>
        public int bbid;
        public int ladderrank;
        public int btpt;

        public int btpt_chg;

        public int srt_cur;

    }
}

/*
 * Enumerates ad view contexts, defaulting to None, and ad limit kinds.
 */
namespace DLL_Common.UserAssets
{
    public enum ViewAdType
    {
        None,
        GameResult,
        FreeGem,
        OpenChestCombo,
        OpenChestKo,
        OpenChestBoss,
        OpenChestFree,
    }

    public enum ViewAdLimitType
    {
        /// <summary>
        /// Zero value, so a defaulted ViewAdLimitType reads as GameWin.
        /// </summary>
        GameWin,
        TimeSec,
        OpenBox,
        DailyCnt,
    }
}

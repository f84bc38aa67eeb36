namespace DLL_Common.UserAssets
{
    /// <summary>
    /// 광고 시청 보상 정보(ViewAdGameResult, ViewAdChestCard, ViewAdFreeChest)의 공통 형식.
    /// </summary>
    public interface IViewAdReward
    {
    }
}

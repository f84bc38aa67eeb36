using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;

namespace DLL_Common.UserAssets
{
    /// <summary>
    /// 제화 변동 발생 클라이언트 정보 전달할 때 물품을 갱신할 정보 팩
    /// 2016/12/17
    /// - 현재 게임상에서 제한 규정이 없는 경우 9,223,372,036,854,775,807 제한이 되므로 bigint 를 활용하도록 개조해야됨. 이미 게임밸런스 수치가 나와있으므로 적절하게 대응해야함.
    /// </summary>
    public class AssetsUpdatePackByRewarding
    {
        public BonusChestsCabinet BCC;
        public List<ItemCommonDesc> rcvinfos = new List<ItemCommonDesc>();//ItemCommonDesc는 type과 값을 가진다. -1이 넘어오면 무시한다.
        public FinanceAssetWallets fcPack = new FinanceAssetWallets(0);//이 항목이 null이면 변동사항 없음, 다만 response 응답에 따라서 null 처리하므로 생성자 0값으로 초기화함
        public List<TicketAssets> tcList = new List<TicketAssets>();            
        public List<CaptainCardItem> captainCardList = new List<CaptainCardItem>();
        public List<CrewCardItem> crewCardList = new List<CrewCardItem>();
        public List<ShipCardItem> shipCardList = new List<ShipCardItem>();
        public List<DiceItem> diceList = new List<DiceItem>();        
    }
}

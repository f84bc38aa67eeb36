using System;
using System.Collections.Generic;
using DLL_Common.UserAssets;
using DLL_Common.Enums;

namespace DLL_Common.Shops
{
    public class TreasureBox : ShopItemIDDesc
    {
        public ItemCommonDesc itm = new ItemCommonDesc {@type=(int)RewardType.Reward_Pack_TCBox };
        public PriceInfo price = new PriceInfo();        
    }

    /// <summary>
    /// BuyCountSpace purchase limitatation 에서 사용되는 구매이력에 대한 판단 정보오 클라이언트는 몇개 구매가 가능한지 판단하기 위해서 제출하는 이 정보가 유일한 판단근거가 된다.
    /// </summary>
    public class BuyCountInfo
    {
        public int boughtcnt;
        public int maxcnt;
        public int remaincnt
        {
            get
            {
                return this.maxcnt - this.boughtcnt;
            }
        }
    }



    public class PriceInfo
    {
        public RewardType t;
        public int a;//수치
    }


    /// <summary>
    /// 상점 아이템 기본 정보
    /// @CSDOC
    /// </summary>
    public class PackageProduct : ShopItemIDDesc, IPackageType
    {
        public int bbid;
        public long leagueseason; /* 리그 구분 */
        public int remainSec;
        public DateTime end_dt;
        public float timesec;
        public bool bExpire;

        /// <summary>
        /// 이름의 comma 수로 우선 집계하고, 같은 분류 내에서 저장된 order+1 기입하여 sort key 숫자를 과도하게 만들지 않는다. 
        /// </summary>
        public int PK_Order { get; set; }
        /// <summary>
        /// 상품 패키지 종류 - ShopDB 가 읽어올 csv 세팅
        /// </summary>
        public ePackType PackType { get; set; }

        public string bundle;
        public string imgprefab;
        public PriceInfo price = new PriceInfo();
        public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();
        public BuyCountInfo BCI = new BuyCountInfo();
    }

    /// <summary>
    /// @CSDOC -- 관리툴에서 구신 상품에 대한 Viewing 테이블 설정 부분은 node.js로 접근해야함.
    /// </summary>
    public class CommonProduct : ShopItemIDDesc
    {
        public ItemCommonDesc itm = new ItemCommonDesc();
        public PriceInfo price = new PriceInfo();
    }

    /// <summary>
    /// 과부하 및 관리 컨트롤에 대응하기 위하여 상품 판매 내용을 불안정하게(UnstablePackageCorner) 운영하는 기능을 수정하여 구현하기로 결정함.
    /// </summary>
    public class PackageCorner
    {
        public DateTime recentrefresh_dt;
        public DateTime nextrefresh_dt;
        public PackageProduct package = new PackageProduct();
    }

    /// <summary>
    /// 2018 08 23 -- StableLevUpPackage corner는 1회 구매 완료시 현재 스테이지 미캠튜터가 완료된 상태로 바꿔버린다.
    /// 2018 08 27 -- stablepack 상점에서 결재가 완료되면 단계 완료 처리가 제거되며 다음 패키지가 노출된다.
    /// </summary>
    public class UnstablePackageCorner : PackageCorner
    {       
    }

    /// <summary>
    /// 2018 08 23 -- StableLevUpPackage corner는 1회 구매 완료시 현재 스테이지 미캠튜터가 완료된 상태로 바꿔버린다.
    /// 2018 08 27 -- stablepack 상점에서 결재가 완료되면 이 항목이 계속해서 나돌아다니게 바꿔버린다.
    /// </summary>
    public class StablePackageCorner : PackageCorner
    {        
    }
}

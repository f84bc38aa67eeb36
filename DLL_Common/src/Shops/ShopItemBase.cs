using System;
using System.Collections.Generic;
using DLL_Common.UserAssets;
using DLL_Common.Enums;

namespace DLL_Common.Shops
{
    public class ShopItemIDDesc
    {
        /// <summary>
        /// CCCCDDDDDSSSSSSSSSSUUUU
        /// C:corner, D:displayorder, S:itemid, U:uniquekey
        /// CCCC   -- ShopCorner --ORM타입 항상 2바이트로 표침.. 값이 커지면 바이트 자리수를 늘려서라도 충족시켜야한다.
        /// DDDDD  -- displayorder
        /// SSSSSSSSSS -- sqlite의 key의 long형 길이로, 이 변호체계는 itemid와 다르다.
        /// UUUU -- 이 값은 store 단에서 특수하게 값을 부여하고 다르게 쓰지만, 다른 용도로 내부래 사용되지 않아서 부여하지 않고 남겨두어 용도를 정하기 유동적으로 한다.
        /// </summary>
        public long SICODE;
        /// <summary>
        /// 이 문자열이 IAP에서 중복되지 않는 키로 사용되어서 별도로 제작하지 않음 --ORM 타입
        /// </summary>
        public string mkt_ProductId;
        /// <summary>
        /// iapcode는 SICODE 실제 식별자 SICODE/100의 몫에 해당함. 부가정보 끝 2자리가 잘려서 값을 구해내는 특성상 SvrOrm 가정에서 PrimeKeyAttribute(true,false) 만으로는 구분할 수 없음 
        /// </summary>
        public int iapcode;
        public ShopCorner corner;
        /// <summary>
        /// 결재 카테고리 제화 구입인지 리얼 IAP인지 판별함
        /// </summary>
        public ShopItemPaymentCategory payCate = ShopItemPaymentCategory.Assets;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class DailyCardItem : ShopItemIDDesc
    {
        public ItemCommonDesc itm = new ItemCommonDesc();
        public PriceInfo price = new PriceInfo();
    }


    /// <summary>
    /// 이 클래스 자체는 DB로 관리하되 viewing에 사용되는 내용은 기획팀이 정의하는 csv 파일을 서버 셋업시 읽어들여서 상품 상점에 대한 정보를 구성한다.
    /// </summary>
    public class DailyCardInnerList
    {
        public int order_id;//이상점 리스트가 분류되는 id이기도하다.. 클라에서 row로 부를 때 사용한다.
        public BuyCountInfo BCI = new BuyCountInfo();
        public List<DailyCardItem> itmList = new List<DailyCardItem>();
    }

    /// <summary>
    /// 2017/10/25  일일카드 상점은 스테이지별 다이아 재화 구매원화 2배 적립 찬스에 따라 구매 여부를 결정하는데
    /// DailyCardItem에 조회시 sicode 대응되는 구매원화 상품별 가격/구매원화 다이아 보상 조건을 같이 조회해낸다.
    /// 또한 상점 판매 상품별 분류 개념으로 ORM상점별 테이블에서 상점ID와 상품ID (1~데이터 로우 cnt겹치지 않음) 식별자, sqlite row index를 이 클래스의 인스턴스를 생성할 때 사용한다.
    /// @CSDOC
    /// </summary>
    public class DailyCardCorner
    {
        public static int ShopID = (int)ShopCorner.DailyCard;
        /// <summary>
        /// DailyCardInnerList의 order_id, 여기 문자열에서 , 로 분류되는 값은 List<DailyCardInnerList>의 순서 인덱스로 활용되고, 순서 덧붙이는 과정은 react_dt순으로 정렬하여 별도 작업함.
        /// </summary>
        public Dictionary<int, DailyCardInnerList> innerList = new Dictionary<int, DailyCardInnerList>();
        public DateTime recentrefresh_dt;
        public DateTime nextrefresh_dt;
        public bool bRefresh;
        
        public int remainTime;
        public float timesec;//클라내부적인 만료 체크 계산에 활용
    }
}

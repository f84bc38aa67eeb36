using System;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using DLL_Common.RankGames;
using DLL_Common.Adventure;
using DLL_Common.UserAssets.KeyValueProperties;
using DLL_Common.Shops;

namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 5.1.1	로비 접속 및 기본정보 요청 및 응답
	/// @CSDOC
    /// </summary>
    public class Response_CheckIn : ResponseHeader
    {
        public class DailyScoreNode
        {
            /// <summary>
            /// 데이 코드
            /// </summary>
            public long daycode;
            /// <summary>
            /// 하루 최고 점수
            /// </summary>
            public int high;
            /// <summary>
            /// 하루 최저 점수
            /// </summary>
            public int low;
        }

        public DateTime srvTime;
        public UserPrimeInfo accPrimeIf = new UserPrimeInfo();
        public LeagueSummaryDesc leagueSummary = new LeagueSummaryDesc();
        public PlayerRankGameSummaryDesc rankGameSummary = new PlayerRankGameSummaryDesc();
        public BonusChestsCabinet BCC;
        public int Mail_NewCount;
        public bool bLimitGold;
        public FinanceAssetWallets fcPack = new FinanceAssetWallets();
        public List<TicketAssets> tcList = new List<TicketAssets>();
        public List<CaptainCardItem> captainCardList = new List<CaptainCardItem>();
        public List<CrewCardItem> crewCardList = new List<CrewCardItem>();
        public List<ShipCardItem> shipCardList = new List<ShipCardItem>();
        public List<Deck> deckList = new List<Deck>();
        /// <summary>
        /// 마지막으로 접속했던 sid 6개를 그대로 내린다.
        /// </summary>
        public DeckEnvironment deckEnv = new DeckEnvironment();
        public List<DiceItem> diceList = new List<DiceItem>();
        public List<TutorialInfo> tuto_list = new List<TutorialInfo>();
        public List<ViewAdInfo> viewad_list = new List<ViewAdInfo>();
        public long league_season;
        public List<int> roadmap_list = new List<int>();        
        public MiniBanner banner = null;

    }

    /// <summary>
    /// 로비에서 체크인 이후에 핸드폰 게임 정지 및 다시 시작 했을 경우 또는 5~10분 간격으로 서버에게 통신이 없으면 접속 종료 되므로
    /// 이를 방지하기 위해 5분 내로 통신 오브젝트를 보내준다.
    /// @CSDOC
    /// </summary>
    public class Request_KeepAlive : ClientRequestHeader
    {

    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_KeepAlive : ResponseHeader
    { 

    }
}



namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 5.1.1	로비 접속 및 기본정보 요청 및 응답, 5.1.2	여러항목 얻어내기
	/// @CSDOC
    /// </summary>
    public class Request_RefreshLobby : ClientRequestHeader
    {
        public String lang = "English";
    }

    /// <summary>
    /// 5.1.1	로비 접속 및 기본정보 요청 및 응답, 5.1.2	여러항목 얻어내기
	/// @CSDOC
    /// </summary>
    public class Response_RefreshLobby : ResponseHeader
    {
        public DateTime srvTime;        
        public FinanceAssetWallets fcPack = new FinanceAssetWallets();
        public List<TicketAssets> tcList = new List<TicketAssets>();
        public BonusChestsCabinet BCC;
        public int Mail_NewCount;        
        public bool bLimitGold;
        public string noti_msg;
        public List<int> roadmap_list = new List<int>();
        public MiniBanner banner = null;
    }

    /// <summary>
    /// 5.1.5.1	덱정보 저장하기  
	/// @CSDOC
    /// </summary>
    public class Request_Deck_Save : ClientRequestHeader
    {
        public int deck_idx;
        public RewardType deckCategory;
        public int idx;
        public long sid;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Deck_Save : ResponseHeader
    {
        public int deck_idx;
        public RewardType deckCategory;
        public DeckData.CardSlot cardSlot;
        public DeckData.DiceSlot diceSlot;

    }
}


namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// PVP매칭의 개선 지점
    /// 선제조건1 동일몬스터가 2회에서 3판 연속 만나면 엔진에서 난수 재판단, 8판이내에 동일몬스터가 만나는 일은 없다.
	/// @CSDOC
    /// </summary>
    public class Request_GameMatch_Find : ClientRequestHeader
    {
        public int rMD;
        public int deckid;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_GameMatch_Find : ResponseHeader
    {
        public int rMD;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Notice_GameMatch
    {
        public int rMD;
        public long rID;
        public string rCntIf = "host:port";
        public int toSs = 30;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_GameMatch_CancelFind : ClientRequestHeader
    {

    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_GameMatch_CancelFind : ResponseHeader
    {

    }
}

namespace DLL_Common.Protocol.Lobby
{
    public class LeaderBoardRankNode : PlayerRankGameSummaryDesc
    {
        public long ranking;
        public int detailpoint;
    }

    /// <summary>
    /// 5.1.3.1	리더보드(온라인 랭킹) 탭 정보받아오기
	/// @CSDOC
    /// </summary>
    public class Request_LeaderBoards_TopList : ClientRequestHeader
    {
        public LeaderBoardTabType tab = LeaderBoardTabType.BTPT;
        public int page;
        public static readonly int CountPerPage = 20;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_LeaderBoards_TopList : ResponseHeader
    {
        public LeaderBoardTabType tab;
        public long remainSec;
        public List<LeaderBoardRankNode> ranklist = new List<LeaderBoardRankNode>();
        public LeaderBoardRankNode myRank = new LeaderBoardRankNode();
        public LeagueState leaguestat = LeagueState.Normal;
    }

    /// <summary>
    /// 5.1.3.2	리더보드(온라인 랭킹) 개별 유저 정보 받기
	/// @CSDOC
    /// </summary>
    public class Request_LeaderBoards_GetPlayerRankGameProfile : ClientRequestHeader
    {
        public long destuid;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_LeaderBoards_GetPlayerRankGameProfile : ResponseHeader
    {
        public class DailyScoreNode
        {
            /// <summary>
            /// 데이 코드
            /// </summary>
            public long daycode;
            /// <summary>
            /// 하루 최고 점수
            /// </summary>
            public int high;
            /// <summary>
            /// 하루 최저 점수
            /// </summary>
            public int low;
        }

        public class TotalStats
        {
            public int win;

            /// <summary>
            /// 역대 최다 연승 기록(누적 기록)
            /// </summary>
            public int maxwinningstreak;

            /// <summary>
            /// 역대 최고 점수(누적 기록)
            /// </summary>
            public int maxbtpt;

            /// <summary>
            /// 역대 최다 캡틴 KO승 수
            /// </summary>
            public int kowin;

            /// <summary>
            /// 역대 최다 보스몬스터 격파 수
            /// </summary>
            public int bosskill;

            /// <summary>
            /// 역대 최다 콤보 달성 횟수
            /// </summary>
            public int combo;

        }

        public class LeagueSeason
        {
            public long rank;
            public int btpt;
            public int tot_win;
            public int tot_lose;
            public int tot_draw;
            public int lg_grade;
        }

        public long destuid;
        public PlayerRankGameSummaryDesc summary = new PlayerRankGameSummaryDesc();
        public DeckData deckData;
        public DailyScoreNode todayScore = new DailyScoreNode();
        public List<DailyScoreNode> dailyScoreHistory = new List<DailyScoreNode>();
        public TotalStats totalstats = new TotalStats();
        public LeagueSeason leagueSeason = new LeagueSeason();
    }
}

namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 요청 처리중 오류가 발생할 경우 이 메시지타입으로 이메시지타입 본래의 응답 int값과 에러에 대한 설명 문자열을 같이 내려준다.
    /// ErrorCode는 실제 운영에서는 관제알림에도 활용하고 Emsg는 텔넽,로컬파일로기록,로그3서버 등으로 기밀으로 보낸다.
    /// 클라이언트의 Emsg는 이름과 다르게 정작, 메세지박스 팝업으로 알리면 안되는 메세지들도 포함하고 있어서 팝업으로 바로 출력하는일이 없도록 개발해야한다.
    /// 이 Emsg는 2016/07/29에 단 한번 TutorialStep=null 문제 추적을 위해 임시방편으로 넣었던 문자열이 유래.
    /// @CSDOC
    /// </summary>
    public class CommonErrorResponse : ResponseHeader
    {
        public int reqn;
        public string emsg;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class MailID
    {

        public long ridx;
    }


    /// <summary>
    /// @CSDOC
    /// </summary>
    public class MailBoxArticle
    {
        public ItemCommonDesc itm = new ItemCommonDesc();
        public long ridx;
        public int rcv_type;
        public DateTime recv_dt;
        public DateTime expire_dt;
        public string custommsg; /*nosql*/
        public int remainsec;
        public string sender;
    }

    /// <summary>
    /// 우편함 정보 요청
    ///@CSDOC
    /// </summary>
    public class Request_MailBox_List : ClientRequestHeader
    {

    }

    /// <summary>
    ///우편함 정보 응답
    ///@CSDOC
    /// </summary>
    public class Response_MailBox_List : ResponseHeader
    {
        public List<MailBoxArticle> mails = new List<MailBoxArticle>();
    }

    /// <summary>
    ///해당 항목을 수령 정보 요청
    ///@CSDOC
    /// </summary>
    public class Request_MailBox_TakeItems : ClientRequestHeader
    {
        public List<MailID> takeids = new List<MailID>();

    }

    public class Response_MailBox_TakeItems : ResponseHeader
    {
        public class FailInfo
        {
            public long ridx;
            public int code;
        }

        public AssetsUpdatePackByRewarding assetsUpdates=new AssetsUpdatePackByRewarding(); //수령에 따른 제화 및 보유자산에 대한 갱신 정보
        public List<MailID> takeids = new List<MailID>(); //성공적으로 수령을 마친 항목
        public List<FailInfo> fails = new List<FailInfo>(); //수령 실패

    }

}



namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Purchase_Prepare : ClientRequestHeader
    {
        public int mkt; /*마켓타입 들어오는 기종에 따라 1~4중 하나로 지정한다.*/
        public int corner; /*구매한 상점 위치*/
        public long SICODE;
        public int pktype;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Purchase_Prepare : ResponseHeader
    {
        public long sequence;

        public int mkt;
        public int corner;
        public long SICODE;
        public int pktype; //0이면 루트락 단일구매, 1이면 패키지 상품
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Purchase_Success : ClientRequestHeader
    {
        public long sequence;
        public string ReceiptData; //애플의 영수증 원본 문자열을 BASE64인코딩
        public string SignatureData; //구글 영수증 구매완료 Summary; 구매원본Receipt; Signature 가 넘겨진다. 각필드 구분자는 ;[세미콜론] 으로 구분되어있다.
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Purchase_Success : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;
        public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
        public bool banneroff;
        public int newmailcnt
        {
            get
            {
                return this.itmlist.Count;
            }
        }
        
        public List<PackageProduct> thePackageList = null;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Purchase_Cancel : ClientRequestHeader
    {
        public long sequence;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Purchase_Cancel : ResponseHeader
    {

    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Purchase_Restore : ClientRequestHeader
    {

    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Purchase_Restore : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;
        public int newmailcnt
        {
            get
            {
                return this.itmlist.Count;
            }
        }        
        public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
    }
}



namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Adventure_GetList : ClientRequestHeader
    {

    }


    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Adventure_GetList : ResponseHeader
    {
        public List<PerformAdventureTaskCli> adventure_list = new List<PerformAdventureTaskCli>();
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Adventure_TakeReward : ClientRequestHeader
    {
        public long ridx;

        public int qidx;

        public AdventureCategory category; //일일미션도 1차원 퀘스트로 존재
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Adventure_TakeReward : ResponseHeader
    {
        public int qidx;

        public AdventureCategory category;

        public AssetsUpdatePackByRewarding updateinfo;

        public PerformAdventureTaskCli next_adventure;

        public List<PerformAdventureTaskCli> poup_list;
        
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Notice_Adventure_FoundAndFirstDone
    {
        public UpdateAdventurePacks done_list = new UpdateAdventurePacks(); //모든게 끝나므로 다음 단계가 없다.

        public List<PerformAdventureTaskCli> adventure_done_list = new List<PerformAdventureTaskCli>(); //asc  달성 상자 팝업용

        public List<PerformAdventureTaskCli> poup_list = new List<PerformAdventureTaskCli>(); //quest 수행 완료 팝업용
    }
}



namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// .
    /// @Portable
    /// </summary>
    public class Request_ConvertGoldIntoGem : ClientRequestHeader
    {
        public int needGold;
    }

    /// <summary>
    /// .
    /// @Portable
    /// </summary>
    public class Response_ConvertGoldIntoGem : ResponseHeader
    {
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding(); //수령에 따른 제화 및 보유자산에 대한 갱신 정보
    }
}

namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_RoadMap_List : ClientRequestHeader
    {

    }


    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_RoadMap_List : ResponseHeader
    {
        public List<int> roadmap_list = new List<int>();
    }

    /// <summary>
    /// 5.1.4	로드맵
	/// @CSDOC
    /// </summary>
    public class Request_RoadMap_TakeReward : ClientRequestHeader
    {
        public int bbid;

        public int roadmapidx;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_RoadMap_TakeReward : ResponseHeader
    {
        public int roadmapidx;

        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
    }
}



namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Shop_Enter : ClientRequestHeader
    {
        public int mkt;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Shop_Enter : ResponseHeader
    {
        public DateTime server_cur;

        public List<PackageProduct> thePackageList = new List<PackageProduct>(); //스테이지별 전용 패키지
        public DailyCardCorner theDailyCardCorner = new DailyCardCorner(); //일일 카드 상점 정보 클라에선 상점을 선택하여 구입하고, 일일카드또한 매일 재고 설정이 다르다.
        public List<CommonProduct> theCommon_GemList = new List<CommonProduct>(); //상시판매 젬 상품
    }
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Shop_Buy : ClientRequestHeader
    {
        public ShopCorner corner;
        public long SICODE;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_Shop_Buy : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;
        public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
    }

    /// <summary>
    /// 패키지 상점 구매 요청
    /// @CSDOC
    /// </summary>
    public class Request_Shop_CommonPackage_Buy : ClientRequestHeader
    {
        public ShopCorner corner;
        public long SICODE;
    }

    /// <summary>
    /// 패키지 상점 
	/// @CSDOC
    /// </summary>
    public class Response_Shop_CommonPackage_Buy : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;

        public FinanceAssetWallets fcPack = new FinanceAssetWallets(0); //갱신된 재화자산정보
        public List<PackageProduct> thePackageList = new List<PackageProduct>(); //스테이지별 전용 패키지

        public List<ItemCommonDesc> itmlist = new List<ItemCommonDesc>();
        public int newmailcnt
        {
            get
            {
                return this.itmlist.Count;
            }
        }
        public bool banneroff;
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Shop_DailyCard_Buy : ClientRequestHeader
    {
        public ShopCorner corner;
        //상품의 매 갱신고유번호. 예를 들어 30시나, 12시가 넘어가면 갱신되면서 sicode값이 달라진다. 그럼에도 제시간에 들어오지 못하고, 상점에서 sicode=1234 를 클릭하고 다른갱신번호에선
        //sicode=2345에 해당하는 상품 첫번째 항목인 경우 클라이언트에 보내진 품목과 서버가 판단하는 품목이 달라질 수 있고, 이로 인하여 구매 항목이 변경될 수 있으므로
        //이 조건이 체크되어야한다.
        public long SICODE;

        public int orderid;
        /*
        구매개수 .. 이 수치는 가격에 가중집계해야한다.. 총 구매 개수는 DailyCardItem으로 제출되는 리스트개수와는 다르다.
        DailyCardItem 마다 countType(UNLIMITED=0, ONE_TIME=1, STORE_DAILY=2, USER_DAILY=3, USER_WEEKLY=4, CYCLE=5)에 따른 제약에 같이 바인딩되는 BuyCountInfo.maxcnt에 의해서 제한을 받는다
        CountType maxcnt 동작
        UNLIMITED               상품별로 구매에 제약이 없음
        ONE_TIME                상품별로 평생 1회로 구매 카운팅하고 이후 구매제한
        STORE_DAILY             상점별로 하루 1회로 구매 카운팅
        USER_DAILY              유저별로 하루 1회로 구매 카운팅
        USER_WEEKLY             유저별로 주간 1회로 구매 카운팅
        CYCLE                   제한 카운팅이 없으며, 상품별로 장기간에 표현되는 모든 경우의수를 통틀었다가, SICODE 달라지면 그 때 제한 카운딩이다. 이 패키지 이후로 반복지급  --일일카드의 givingcyclecount 값 , 출석 다이아 형태의 항목에 대응 tableName = daily_card_refresh;
        */
        public int buycnt;
    }

    /// <summary>
    /// 일일카드 구매 요청
    /// @CSDOC
    /// </summary>
    public class Response_Shop_DailyCard_Buy : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;
        public DailyCardCorner theDailyCardCorner = new DailyCardCorner();
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding(); //갱신된 재화자산정보
    }

    public class Request_Shop_TreasureBox_Buy : ClientRequestHeader
    {
        public ShopCorner corner;
        public long SICODE;
    }

    public class Response_Shop_TreasureBox_Buy : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
    }
}




namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 일반상품 구매 요청
    /// @CSDOC
    /// </summary>
    public class Request_Shop_CommonProduct_Buy : ClientRequestHeader
    {
        public ShopCorner corner;
        public long SICODE;
    }

    /// <summary>
    /// 일반상품 
	/// @CSDOC
    /// </summary>
    public class Response_Shop_CommonProduct_Buy : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
    }
}



namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 덱 꾸미기 구매 요청
    /// @CSDOC
    /// </summary>
    public class Request_Shop_Dice_Buy : ClientRequestHeader
    {
        public ShopCorner corner;
        public long SICODE;
    }

    /// <summary>
    /// 일반상품 
	/// @CSDOC
    /// </summary>
    public class Response_Shop_Dice_Buy : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
    }
}



namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 상품별 만료 시기가 지났는지 판단하여 넘겨준다. 이시각이 지났으면 구매 요청이 있을 경우 구매를 제어해야한다.
    /// @CSDOC
    /// </summary>
    public class Request_Shop_CheckDate : ClientRequestHeader
    {
        public ShopCorner corner;
        public long SICODE;
    }

    /// <summary>
    /// 일반상품 
	/// @CSDOC
    /// </summary>
    public class Response_Shop_CheckDate : ResponseHeader
    {
        public ShopCorner corner;
        public long SICODE;

        public DateTime svr_dt;
        public bool isValid;

        public List<PackageProduct> thePackageList = new List<PackageProduct>(); //스테이지별 전용 패키지
    }
}
namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_InGame_Tutorial : ClientRequestHeader
    {

    }
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Response_InGame_Tutorial : ResponseHeader
    {

    }


    /// <summary>
    /// @CSDOC
    /// </summary>
    public class Request_Complete_LB_Tutorial : ClientRequestHeader
    {
        public int tuto_step;
    }

    /// <summary>    
    /// @CSDOC
    /// </summary>
    public class Response_Complete_LB_Tutorial : ResponseHeader
    {
        public int tcbox_id;
        public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
        public List<TutorialInfo> tuto_list = new List<TutorialInfo>();
    }
}

namespace  DLL_Common.Protocol.Lobby
{
    public class Request_ViewAd_Take : ClientRequestHeader
    {
        public ViewAdType view_type;
    }


    public class Response_ViewAd_Take : ResponseHeader
    {
        public ViewAdType view_type;
        public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
        public List<ViewAdInfo> viewad_list = new List<ViewAdInfo>();
    }
}

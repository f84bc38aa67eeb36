using System;
using System.Collections.Generic;

namespace DLL_Common.UserAssets
{
    /// <summary>
    /// @CSDOC
    /// </summary>
    public class FreeBonusChests
    {
        public class ChestNode
        {
            /// <summary>
            /// 일반 조건의 다음 시각 시간
            /// </summary>
            public DateTime next_dt;

            /// <summary>
            /// 현재 시간는 뺄셈 연산하여 next_dt-rct_dt 시간전에 수령하려하면 오청이 일어난다.. 서버가 처리할 것임으로 클라에서 별도 관리하려하지 말자.
            /// </summary>
            public DateTime rct_dt;

            /// <summary>
            /// 고유 IDX
            /// </summary>
            public int chidx;

            /// <summary>
            /// 일반 조건의 수령 개수
            /// </summary>
            public int cnt;
            /// <summary>
            /// FreeBonusChests_TableCSVReader::Row::관련 TCBox ID
            /// </summary>
            public int tcbox_idx;

            /// <summary>
            /// 클라 상자 아이콘 표시 이미지 Sprite_guis.xml::Root_Checkin_Gui::Root_Panel_Chat__Title::@Check_In_Chest 키값 제외 앞에 Button_checkbox_alt 가 고정적으로 붙음 - 기본값은 null이며 0값이 넘어가면 Button_checkbox_alt0 header와 key 이름을 합친 문자열로 참조를 시도한다.. 없으면 에러.
            /// </summary>
            public int bbid;

            public int RemainTime { get { return (int)(this.next_dt - this.rct_dt).TotalSeconds; } }
        }

        public List<ChestNode> list = new List<ChestNode>();
    }
    /// <summary>
    /// 점수대별 보유상자
    /// @CSDOC
    /// </summary>
    public class GamePointBonusChests
    {
        public class ChestNode
        {
            /// <summary>
            /// Request_CheckIn 조회시 점수를 만족하는 항목에 대한 rct_dt는 무시함.. 만족한다고 고려함.
            /// </summary>
            public DateTime rct_dt;

            /// <summary>
            /// 고유 IDX
            /// </summary>
            public int chidx;

            /// <summary>
            /// 수령 개수
            /// </summary>
            public int cnt;

            /// <summary>
            /// 매칭레이팅 변화 값 조건
            /// </summary>
            public int rct_chg;

            /// <summary>
            /// 점수대별 지급되는 Treasure BOX ID
            /// Treasure_Box_Table.csv
            /// </summary>
            public int tcbox_idx;

            /// <summary>
            /// 기본 그림 채크 항목 표시
            /// 클라 상자 아이콘 표시 이미지 Sprite_guis.xml::Root_Checkin_Gui::Root_Panel_Chat__Title::@Check_In_Chest 키값 제외 앞에 Button_checkbox_alt 가 고정적으로 붙음 - 기본값은 null이며 0값이 넘어가면 Button_checkbox_alt0 header와 key 이름을 합친 문자열로 참조를 시도한다.. 없으면 에러.
            /// </summary>
            public int bbid;

            /// <summary>
            /// 콤보수가 만족하다면 그 이상만 누적한 수의 이모티콘 선택권(대변)을 수령합니다..12개 제한
            /// </summary>
            public int opc;
        }
        public List<ChestNode> list = new List<ChestNode>();
    }

    /// <summary>
    /// @CSDOC
    /// </summary>
    public class BonusChestsCabinet
    {
        public FreeBonusChests freeBC = new FreeBonusChests();

        /// <summary>
        /// TableNoSql::EngRankManualBase_BTPT_ChestCycle;
        /// Table_EndingBonus.csv - 클라는 이 이벤트를 감지하기 위해, 리더보드 갱신 Requset_ 에서 returnType=1 상자 갱신된 목록 얻기
        /// UserRefreshCondition|ConditionValue  에 만족하면, 엔딩은 통과된 상태가 된다. ConditionValue 값 의미 -11 3판 2선승 통과판정 이후, -12방치 승리, -13 doPass=false || ret=false(계산 결과에서 false인 경우 insert)
        /// @Nsec == -1   -- 일반 보상 배치 엔딩 3판 2선승으로 탈출구 보상
        ///       == -2   -- KO승 달성 탈출구 보상
        /// UserRefreshCondition|ConditionValue  점수 체감으로 계산 보상에 참여한 사용자를 전체 노출시킨다. 관리자가 끄는 특수 수동 보상
        ///        ==-13 maxBTPT_MMR들으로 계산 다른 노출용
        /// </summary>
        public GamePointBonusChests gpBC = new GamePointBonusChests();
    }
}

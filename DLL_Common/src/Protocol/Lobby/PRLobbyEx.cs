/*
 * Declares lobby request and response payloads, paired by name, plus two notices that stand alone.
 * Requests derive from ClientRequestHeader and responses from ResponseHeader, whose rt holds an
 * error code. The two Notice classes derive from neither, so they carry no rt. Responses that hand
 * back asset changes create their AssetsUpdatePackByRewarding up front, so that field is not null
 * after construction.
 */
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.UserAssets;
using DLL_Common.Attendance;

namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// Has no fields, so the request header alone makes up the whole message.
    /// </summary>
    public class Request_ActivatedLobby : ClientRequestHeader
    {
    }

    public class Request_Card_Upgrade : ClientRequestHeader
    {
        public RewardType ctype;
        public long card_sid;
    }

    /// <summary>
    /// Repeats the two fields of Request_Card_Upgrade and adds one synch field for each card class.
    /// </summary>
    public class Response_Card_Upgrade : ResponseHeader
    {
        public RewardType ctype;
        public long card_sid;
        public CaptainCardItem synch_captainCard;
        public ShipCardItem synch_shipCard;
        public CrewCardItem synch_crewCard;
    }

    public class Request_Dice_Reroll : ClientRequestHeader
    {
        public long dice_sid;
    }

    public class Response_Dice_Reroll : ResponseHeader
    {
        public DiceRerollAbility opts;
        public AssetsUpdatePackByRewarding updateinfo = new AssetsUpdatePackByRewarding();
    }

    public class Request_Nickname_Change : ClientRequestHeader
    {
        public string nick;
    }

    /// <summary>
    /// Has no fields, so only rt reports the outcome.
    /// </summary>
    public class Response_Nickname_Change : ResponseHeader
    {
    }

    public class Request_BonusChests_OpenFree : ClientRequestHeader
    {
        public int chidx;
    }

    public class Response_BonusChests_OpenFree : ResponseHeader
    {
        public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
    }

    public class Request_BonusChests_OpenGamePoint : ClientRequestHeader
    {
        public int chidx;
    }

    /// <summary>
    /// Adds chidx and canViewAd to what Response_BonusChests_OpenFree carries;
    /// Response_BonusChests_OpenByGem has the same layout.
    /// </summary>
    public class Response_BonusChests_OpenGamePoint : ResponseHeader
    {
        public int chidx;
        public bool canViewAd;
        public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
    }

    public class Request_BonusChests_OpenByGem : ClientRequestHeader
    {
        public int chidx;
    }

    public class Response_BonusChests_OpenByGem : ResponseHeader
    {
        public int chidx;
        public bool canViewAd;
        public AssetsUpdatePackByRewarding assetsUpdates = new AssetsUpdatePackByRewarding();
    }

    public class Request_Attendance_GetList : ClientRequestHeader
    {
    }

    public class Response_Attendance_GetList : ResponseHeader
    {
        public int board_idx;
        public int day;
        public List<AttendanceInfo> list = new List<AttendanceInfo>();
    }

    /// <summary>
    /// Holds the same fields as Response_Attendance_GetList but has no rt, because it does not
    /// derive from ResponseHeader.
    /// </summary>
    public class Notice_CheckAttendance
    {
        public int board_idx;
        public int day;
        public List<AttendanceInfo> list = new List<AttendanceInfo>();
    }

    public class Notice_LastLeagueSeasonInfo
    {
        public int lg_grade;
        public long ranking;
    }
}

/*
 * Message classes for a game room, covering joining, readiness, turns, dice rolls, siege, boss and
 * captain combat, skills, warps, game end and rejoin. Request_, Reply_ and Ack_ classes derive
 * from GameRoomRequestHeader, Notice_ classes from NoticeHeader, and Response_ classes from
 * ResponseHeader. Most notices report side effects as nested lists of SubNotificationDesc, and
 * many also carry combo updates and a demolish list. Every collection field is created at
 * declaration, so a message built in code has empty lists rather than null. Single object fields
 * without an initializer start null.
 */
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.Enums.GameRoom;
using DLL_Common.UserAssets;
using DLL_Common.RankGames;
using DLL_Common.Protocol.GameRoom.Tutorial;

namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// 게임방으로 보내는 모든 요청의 기본. grid는 방 ID, uid는 보내는 유저.
    /// </summary>
    public class GameRoomRequestHeader : ClientRequestHeader
    {
        public long grid;
        public long uid;
    }

    /// <summary>
    /// 게임방 노티의 기본. bNeedAck이면 nSeq로 Ack_NoticeRead를 보낸다.
    /// </summary>
    public class NoticeHeader
    {
        public bool bNeedAck;
        public long nSeq;
    }

    public class SubNotificationDesc
    {
        /// <summary>
        /// t_idx tags the payload with a GameRoomProtocolType value, and jsondata holds that
        /// payload as a JSON string inside the outer message. It therefore needs its own parse
        /// step, chosen by t_idx.
        /// </summary>
        public GameRoomProtocolType t_idx;
        public string jsondata;
    }

    /// <summary>
    /// One combo entry. These are grouped per long key in the fortcomboupdatelist dictionaries and
    /// sent as flat giver and receiver lists in combat and build notices.
    /// </summary>
    public class FortressComboInfo
    {
        public long owner;
        public int idx;
        public int combo;
        public int combostat;
    }

    public class TurnGameEntity
    {
        public long idx;
    }

    /// <summary>
    /// Base for per-player HP and gold snapshots. Notice_CaptainCombat.Fighter and
    /// Response_ReJoinGame.Player both extend it, so a field added here appears in both.
    /// </summary>
    public class PlayerSync
    {
        public long uid;
        public int curHP;
        public int curGold;
    }

    public class DiceInfo
    {
        public long owner;
        /// <summary>
        /// Starts as an empty list, so an unset roll reads as no dice rather than null. ResultNo is
        /// a separate single value.
        /// </summary>
        public List<int> resultNoLis = new List<int>();
        public bool bCri;
        public int ResultNo;
    }

    public class Fortress
    {
        public long owner;
        public int tileidx;
        public int lv;
        public int st;
    }

    /// <summary>
    /// This and the next three empty requests carry only the grid and uid of their header.
    /// </summary>
    public class Request_JoinGame : GameRoomRequestHeader
    {
    }

    public class Request_ReadyGame : GameRoomRequestHeader
    {
    }

    public class Request_ReJoinGame : GameRoomRequestHeader
    {
    }

    public class Request_KeepAlive : GameRoomRequestHeader
    {
    }

    public class Ack_NoticeRead : GameRoomRequestHeader
    {
        /// <summary>
        /// Set to the nSeq of the notice being acknowledged; grid and uid come from the header, as
        /// with every room request.
        /// </summary>
        public long nSeq;
    }

    public class Notice_BeReadyGame : NoticeHeader
    {
        /// <summary>
        /// Per-player starting values. PlayerInfo pairs one of these with a DeckData, and both are
        /// created along with the PlayerInfo.
        /// </summary>
        public class PrimeInfo
        {
            public long uid;
            public string nickname;
            public int curHP;
            public int maxHP;
            public int curGold;
            public int btpt;
            public int streakwin;
            public int league_grade;
            public int tileidx;
        }

        public class PlayerInfo
        {
            public PrimeInfo primeinfo = new PrimeInfo();
            public DeckData deck = new DeckData();
        }

        public class TurnOrder
        {
            public long uid;
        }

        public int tuto_step;
        public int bbidx;
        public int tilelist_key;
        public List<PlayerInfo> playerinfolist = new List<PlayerInfo>();
        /// <summary>
        /// turnOrders holds only uids, so matching an entry to its player data means looking up the
        /// uid in playerinfolist.
        /// </summary>
        public List<TurnOrder> turnOrders = new List<TurnOrder>();
    }

    public class Notice_StartGame : NoticeHeader
    {
        public int tuto_step;
    }

    public class Notice_PrepareTurn : NoticeHeader
    {
        public long uid;
        public int curTurn;
        public int curRound;
        /// <summary>
        /// Each nested list here is a list of groups, and each inner list is one group of
        /// sub-notifications. An empty outer list means no groups.
        /// </summary>
        public List<List<SubNotificationDesc>> alarm_list = new List<List<SubNotificationDesc>>();
        public List<List<SubNotificationDesc>> reactive_notilist = new List<List<SubNotificationDesc>>();
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
        /// <summary>
        /// Combo updates keyed by a long, each key mapping to a list of FortressComboInfo entries.
        /// An empty dictionary means no updates.
        /// </summary>
        public Dictionary<long, List<FortressComboInfo>> fortcomboupdatelist = new Dictionary<long, List<FortressComboInfo>>();
        public List<List<SubNotificationDesc>> demolish_list = new List<List<SubNotificationDesc>>();
    }

    public class Notice_StartTurn : NoticeHeader
    {
        public long ownerUID;
        public int timeout;
        /// <summary>
        /// tuto has no initializer, so it stays null unless assigned or filled from received data.
        /// The same holds for the tuto fields of the ask notices below.
        /// </summary>
        public SNotice_Tutorial_PopUp tuto;
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    public class Request_RollMovingDice : GameRoomRequestHeader
    {
        public int gagebar;
        public bool bUseC;
        public int c_1;
        public int c_2;
    }

    public class Notice_RollMovingDice : NoticeHeader
    {
        public class RollMovingDiceResult
        {
            public List<int> resultNoLis = new List<int>();
            public bool bTwinkle;
            public int destTileIdx;
        }

        /// <summary>
        /// 지나가는 타일 하나와 그 타일에서 일어나는 노티 그룹들.
        /// </summary>
        public class TileBaseSubNotifications
        {
            public int tidx;
            public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
        }

        /// <summary>
        /// A roll is reported as who rolled and the dice result with its destination tile. Three
        /// notification stages follow: start_notilist, one TileBaseSubNotifications per tile in
        /// notilist, and arrive_notilist.
        /// </summary>
        public TurnGameEntity who = new TurnGameEntity();
        public RollMovingDiceResult rmdResult = new RollMovingDiceResult();
        public int pos_anchor;
        public List<List<SubNotificationDesc>> start_notilist = new List<List<SubNotificationDesc>>();
        public List<TileBaseSubNotifications> notilist = new List<TileBaseSubNotifications>();
        public List<List<SubNotificationDesc>> arrive_notilist = new List<List<SubNotificationDesc>>();
        public Dictionary<long, List<FortressComboInfo>> fortcomboupdatelist = new Dictionary<long, List<FortressComboInfo>>();
        public List<List<SubNotificationDesc>> demolish_list = new List<List<SubNotificationDesc>>();
    }

    public class Notice_RollMovingDiceByDoubleAsk : NoticeHeader
    {
        public long ownerUID;
        public SNotice_Tutorial_PopUp tuto;
    }

    public class Notice_FortressAttackInvader : NoticeHeader
    {
        public Fortress fortress = new Fortress();
        public TurnGameEntity target = new TurnGameEntity();
        public int fort_dmg;
        public int target_hp;
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    public class Notice_SiegeWarAsk : NoticeHeader
    {
        public int toll;
        public int timeout;
        public SNotice_Tutorial_PopUp tuto;
    }

    public class Notice_CaptainCombat : NoticeHeader
    {
        /// <summary>
        /// Fighter adds a DiceInfo to the PlayerSync fields, so each side's uid, HP, gold and roll
        /// travel together.
        /// </summary>
        public class Fighter : PlayerSync
        {
            public DiceInfo diceInfo = new DiceInfo();
        }

        public Fighter offencer = new Fighter();
        public Fighter defender = new Fighter();
        public int result;
        public int totdmg;
        public long onwer;
        public int tileidx;
        public List<List<SubNotificationDesc>> pre_notilist = new List<List<SubNotificationDesc>>();
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
        public List<FortressComboInfo> giver_fortressComboInfoList = new List<FortressComboInfo>();
        public List<FortressComboInfo> receiver_fortressComboInfoList = new List<FortressComboInfo>();
        public List<List<SubNotificationDesc>> demolish_list = new List<List<SubNotificationDesc>>();
    }

    public class Reply_SiegeWarAsk : GameRoomRequestHeader
    {
        public enum Decision
        {
            /// <summary>
            /// payToll is 0, so a Reply_SiegeWarAsk whose decision is never assigned defaults to
            /// paying the toll.
            /// </summary>
            payToll = 0,
            battle = 1,
        }

        public Decision decision;
    }

    public class Notice_ReplySiegeWarAsk_PayToll : NoticeHeader
    {
        public PlayerSync giver = new PlayerSync();
        public PlayerSync receiver = new PlayerSync();
        public int toll;
    }

    public class Notice_ReplySiegeWarAsk_Battle : NoticeHeader
    {
        public PlayerSync giver = new PlayerSync();
        public PlayerSync receiver = new PlayerSync();
        public DiceInfo giver_dice = new DiceInfo();
        public DiceInfo receiver_dice = new DiceInfo();
        public int totdmg;
        public bool bInvaderWin;
        public int whereTileIdx;
        /// <summary>
        /// Battle results split their sub-notifications into pre_notilist and post_notilist, each
        /// using the same group-of-groups shape as the other lists.
        /// </summary>
        public List<List<SubNotificationDesc>> pre_notilist = new List<List<SubNotificationDesc>>();
        public List<List<SubNotificationDesc>> post_notilist = new List<List<SubNotificationDesc>>();
        public List<FortressComboInfo> giver_fortressComboInfoList = new List<FortressComboInfo>();
        public List<FortressComboInfo> receiver_fortressComboInfoList = new List<FortressComboInfo>();
        public List<List<SubNotificationDesc>> demolish_list = new List<List<SubNotificationDesc>>();
    }

    public class Notice_FortressBuildAsk : NoticeHeader
    {
    }

    public class Reply_FortressBuildAsk : GameRoomRequestHeader
    {
        /// <summary>
        /// bool defaults to false, so a reply whose bBuild is never assigned means not building.
        /// </summary>
        public bool bBuild;
    }

    public class Notice_ReplyFortressBuildAsk_Build : NoticeHeader
    {
        public long who;
        public int whereTileIdx;
        public int cost;
        public int totGold;
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
        public List<FortressComboInfo> fortressComboInfoList = new List<FortressComboInfo>();
    }

    public class Notice_ReplyFortressBuildAsk_Nothing : NoticeHeader
    {
    }

    public class Notice_WarpAsk : NoticeHeader
    {
        public long who;
        public List<int> canwarptileidxlist = new List<int>();
    }

    public class Reply_WarpAsk : GameRoomRequestHeader
    {
        public int dest;
    }

    public class Notice_WarpMoving : NoticeHeader
    {
        public long who;
        public int totile;
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
        public Dictionary<long, List<FortressComboInfo>> fortcomboupdatelist = new Dictionary<long, List<FortressComboInfo>>();
        public List<List<SubNotificationDesc>> demolish_list = new List<List<SubNotificationDesc>>();
    }

    public class Notice_RollCombatDiceForBossCombatAsk : NoticeHeader
    {
        public PlayerSync who = new PlayerSync();
        public int timeout;
        public SNotice_Tutorial_PopUp tuto;
    }

    public class Reply_RollCombatDiceForBossCombat : GameRoomRequestHeader
    {
        public int gagebar;
    }

    public class Notice_RollCombatDiceForBossCombat : NoticeHeader
    {
        public long who;
        public DiceInfo dice = new DiceInfo();
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    public class Notice_BossCombat : NoticeHeader
    {
        public DiceInfo slayer_dice = new DiceInfo();
        public DiceInfo boss_dice = new DiceInfo();
        public PlayerSync slayer_sync = new PlayerSync();
        public int totdmg;
        public int bossHP;
        public bool bossKill;
        public List<List<SubNotificationDesc>> pre_notilist = new List<List<SubNotificationDesc>>();
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    public class Notice_RollCombatDiceForCaptainCombatAsk : NoticeHeader
    {
        public long offencer;
        public int timeout;
        public SNotice_Tutorial_PopUp tuto;
    }

    public class Reply_RollCombatDiceForCaptainCombat : GameRoomRequestHeader
    {
        public int gagebar;
    }

    public class Notice_RollCombatDiceForCaptainCombat : NoticeHeader
    {
        public DiceInfo dice = new DiceInfo();
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    public class Notice_RollCombatDiceForSiegeWarAsk : NoticeHeader
    {
        public long who;
        public int tile;
        public int timeout;
        public SNotice_Tutorial_PopUp tuto;
    }

    public class Reply_RollCombatDiceForSiegeWar : GameRoomRequestHeader
    {
        public int gagebar;
    }

    public class Notice_RollCombatDiceForSiegeWar : NoticeHeader
    {
        public DiceInfo dice = new DiceInfo();
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    public class Request_UsingSkill : GameRoomRequestHeader
    {
        public RewardType category;
        public long sidx;
    }

    public class Response_UsingSkill : ResponseHeader
    {
    }

    public class Notice_UsingSkill : NoticeHeader
    {
        public long caster_uid;
        public RewardType category;
        public int cidx;
        public int clv;
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
        public Dictionary<long, List<FortressComboInfo>> fortcomboupdatelist = new Dictionary<long, List<FortressComboInfo>>();
        public List<List<SubNotificationDesc>> demolish_list = new List<List<SubNotificationDesc>>();
    }

    public class Notice_UsingSkillAsk : NoticeHeader
    {
        public long who;
        public int timeoutsec;
    }

    public class Request_UsingShipSkillAtOnce : GameRoomRequestHeader
    {
        public long sidx;
        public int dest;
    }

    public class Response_UsingShipSkillAtOnce : ResponseHeader
    {
    }

    public class Notice_WarpMovingAtOnce : NoticeHeader
    {
        public long who;
        public int cidx;
        public int totile;
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    public class Notice_EndGame : NoticeHeader
    {
        public class EndInfo
        {
            public int ko;
            public int giveup;
        }

        public class PlayerScoreNode
        {
            public long uid;
        }

        public class FortNode
        {
            public long uid;
            public int cnt;
        }

        public bool bDraw;
        public long winner;
        public EndInfo endInfo = new EndInfo();
        public List<PlayerScoreNode> pslist = new List<PlayerScoreNode>();
        public List<FortNode> fort_list = new List<FortNode>();
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }

    public class Notice_GameResult : NoticeHeader
    {
        public bool bWin;
        public bool bDraw;
        public bool bLimitGold;
        public bool bNextTuto;
        public int oribtpt;
        public int sumbtpt;
        public int origold;
        public int sumgold;
        public int chgGrade;
        public int league_upgrade;
        /// <summary>
        /// The int and bool fields above default to 0 and false. The six object fields from
        /// rankGameSummary to BCC have no initializer and start null until assigned.
        /// </summary>
        public PlayerRankGameSummaryDesc rankGameSummary;
        public LeagueSummaryDesc leagueSummary;
        public MedalInfo medalinfo;
        public MoveDiceBonus mdice_bonus;
        public FinanceAssetWallets synch_fcPack;
        public BonusChestsCabinet BCC;
    }

    public class Request_Tutorial_Skip : GameRoomRequestHeader
    {
    }

    public class Response_Tutorial_Skip : ResponseHeader
    {
    }

    /// <summary>
    /// Rejoin state comes back as a ResponseHeader reply rather than a NoticeHeader notice, so it
    /// carries no bNeedAck or nSeq. It holds turn, round, players, boss, tiles, horses and equip
    /// effects in one message.
    /// </summary>
    public class Response_ReJoinGame : ResponseHeader
    {
        public class CardState
        {
            public int cidx;
            public int curCharge;
            public int maxCharge;
            public bool bUsed;
        }

        public class CardInfo
        {
            public List<CardState> captains = new List<CardState>();
            public List<CardState> ships = new List<CardState>();
            public List<CardState> crews = new List<CardState>();
        }

        public class Player : PlayerSync
        {
            public int maxHP;
            public int passcnt;
            public List<CardInfo> cardinfos = new List<CardInfo>();
        }

        public class Tile
        {
            /// <summary>
            /// fort has no initializer, so it is null unless assigned.
            /// </summary>
            public Fortress fort;
        }

        public class Horse
        {
            public long oweruid;
            public int idx;
        }

        public class HorseEquip
        {
            public long casteruid;
            public long targetuid;
            public int efidx;
            public int curtrun;
            public long efseqid;
        }

        public class FortEquip
        {
            public EffectCategory category;
            public long casteruid;
            public int tileidx;
            public int efidx;
            public int curtrun;
            public int maxturn;
            public eDestroyedWise wise;
            public EffectEquipType type;
            public long efseqid;
        }

        public int curTurnIdx;
        public int curRound;
        public List<Player> players = new List<Player>();
        /// <summary>
        /// boss reuses PlayerSync, so it carries a uid, curHP and curGold like a player.
        /// </summary>
        public PlayerSync boss = new PlayerSync();
        public List<Tile> tiles = new List<Tile>();
        public List<Horse> horse = new List<Horse>();
        public List<HorseEquip> horse_equips = new List<HorseEquip>();
        public List<FortEquip> fort_equips = new List<FortEquip>();
    }
}

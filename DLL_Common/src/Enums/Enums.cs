/*
 * Declares the shared enumerations for assets, the battle board, account types, error codes,
 * matchmaking, chests, rewards, the shop, skill effects, dice options and packs. Many members are
 * defined as the previous member plus one, so each block stays contiguous and a member inserted
 * mid-block renumbers every member after it. Several enums leave large gaps between groups (error
 * codes jump to 1000001 and 15000001, rewards to 1001, 2001, 3001 and beyond), which keeps the
 * groups numerically apart. None of them carries the Flags attribute, even where values combine
 * like bits.
 */
using System;

namespace DLL_Common.Enums
{
    /// <summary>
    /// There is no zero member, so a default-valued field holds 0, which matches no name. The chain
    /// gives Finance 1, Ticket 2, Cabinet 3.
    /// </summary>
    public enum AssetCategory
    {
        Finance             = 1,
        Ticket              = (int)Finance + 1,
        Cabinet             = (int)Ticket + 1,
    }

    /// <summary>
    /// Heal_Atk equals Heal | Atk (1 | 2 = 3), so the value can be tested bitwise for either build
    /// kind.
    /// </summary>
    public enum BattleBoardTileFortBuildType
    {
        None = 0,
        Heal = 1,
        Atk = 2,
        Heal_Atk = 3,
    }

    /// <summary>
    /// Start is 0, so an unset tile type reads as Start rather than as an empty value.
    /// </summary>
    public enum BattleBoardTileTileType
    {
        Start = 0,
        Normal = 1,
        WarpPoint = 2,
        BossEnterance = 3,
        Event = 4,
    }

    public enum CDType
    {
        None = 0,
        Guest = 1,
        Facebook = 2,
        IOS_GameCenter = 3,
        GooglePlay = 4,
    }

    /// <summary>
    /// Success is 0, and the first block chains upward one at a time: Critical 1, Exception 2,
    /// ExpireSession 3, up to NoWarpCondition at 16.
    /// </summary>
    public enum ErrorCode
    {
        Success                                     = 0,
        Critical                                    = Success + 1,
        Exception                                   = Critical + 1,
        ExpireSession                               = Exception + 1,
        NAProtocol                                  = ExpireSession + 1,
        NoSuchGameRoom                              = NAProtocol + 1,
        NoJoinedGameRoom                            = NoSuchGameRoom + 1,
        NotYourTurn                                 = NoJoinedGameRoom + 1,
        AlreadyUsedMovingAction                     = NotYourTurn + 1,
        NotMatchGameContext                         = AlreadyUsedMovingAction + 1,
        NotEnoughInGameGold                         = NotMatchGameContext + 1,
        NotYourFortress                             = NotEnoughInGameGold + 1,
        NoWarpDest                                  = NotYourFortress + 1,
        NACard                                      = NoWarpDest + 1,
        SkillCoolDown                               = NACard + 1,
        C_CardNoEffect                              = SkillCoolDown + 1,
        NoWarpCondition                             = C_CardNoEffect + 1,

        /// <summary>
        /// The chain continues across the blank line, so ExistsSameCard is 17, not a new base.
        /// </summary>
        ExistsSameCard                              = NoWarpCondition + 1,
        ExistsSameDice                              = ExistsSameCard + 1,
        EmptyDeck                                   = ExistsSameDice + 1,
        NADice                                      = EmptyDeck + 1,
        NADeck                                      = NADice + 1,
        NAUpgradeAssets                             = NADeck + 1,
        EndLvCard                                   = NAUpgradeAssets + 1,
        NotEnoughCardCount                          = EndLvCard + 1,
        NotEnoughAsset_Gold                         = NotEnoughCardCount + 1,
        NotEnoughAsset_Gem                          = NotEnoughAsset_Gold + 1,
        MailBox_NotExists                           = NotEnoughAsset_Gem + 1,
        MailBox_NotYours                            = MailBox_NotExists + 1,
        MailBox_AlreadyTaked                        = MailBox_NotYours + 1,
        Shop_ProductError                           = MailBox_AlreadyTaked + 1,
        Shop_PaidProduct                            = Shop_ProductError + 1,
        Shop_GameProduct                            = Shop_PaidProduct + 1,
        BonusChests_NotExistID                      = Shop_GameProduct + 1,
        BonusChests_NotEnoughPoint                  = BonusChests_NotExistID + 1,
        BonusChests_NotOpenTime                     = BonusChests_NotEnoughPoint + 1,
        NickName_NoChangeRight                      = BonusChests_NotOpenTime + 1,
        NickName_Irregular                          = NickName_NoChangeRight + 1,
        NickName_Used                               = NickName_Irregular + 1,
        Adventure_None                              = NickName_Used + 1,
        Adventure_AlreadyTake                       = Adventure_None + 1,
        Adventrue_expire                            = Adventure_AlreadyTake + 1,
        Tutorial_AlreadyDone                        = Adventrue_expire + 1,
        ViewAd_NotEnough                            = Tutorial_AlreadyDone + 1,
        ViewAd_InvalidTime                          = ViewAd_NotEnough + 1,
        LinkFaceBook_AlreadyLink                    = ViewAd_InvalidTime + 1,
        Account_Block                               = LinkFaceBook_AlreadyLink + 1,
        Server_Maintanence                          = Account_Block + 1,
        Shop_UnRegistPackage                        = Server_Maintanence + 1,
        Shop_NotEnoughBuyCnt                        = Shop_UnRegistPackage + 1,
        Shop_AlreadyPurchase                        = Shop_NotEnoughBuyCnt + 1,
        Shop_NoneHistory                            = Shop_AlreadyPurchase + 1,
        Shop_InvalidRecipt                          = Shop_NoneHistory + 1,
        Shop_InvalidGoods                           = Shop_InvalidRecipt + 1,
        Shop_GiveError                              = Shop_InvalidGoods + 1,
        Shop_InvalidBuyType                         = Shop_GiveError + 1,
        Shop_TimeOver                               = Shop_InvalidBuyType + 1,
        NotYotGameRoomLoad                          = Shop_TimeOver + 1,
        SameAccountByRebind                         = NotYotGameRoomLoad + 1,
        NickName_Forbid                             = SameAccountByRebind + 1,
        AlreadyBuyDice                              = NickName_Forbid + 1,
        Waitaminute                                 = AlreadyBuyDice + 1,
        InvalidAccount                              = Waitaminute + 1,
        InvalidDLCode                               = InvalidAccount + 1,
        ExpireDLCode                                = InvalidDLCode + 1,
        DoNotSamePlatform                           = ExpireDLCode + 1,
        RoadmapAlreadyTaked                         = DoNotSamePlatform + 1,
        /// <summary>
        /// RoadmapNotEnoughBtpt is 67, the last general code. A code appended after it in the chain
        /// would become 68.
        /// </summary>
        RoadmapNotEnoughBtpt                        = RoadmapAlreadyTaked + 1,

        /// <summary>
        /// The in-game block restarts at 1000001 and chains to Skill_AlreadyEquip at 1000013, far
        /// above the general block, so the two never collide.
        /// </summary>
        EC_InGame                                   = 1000001,
        Skill_NoTarget                              = EC_InGame + 1,
        Skill_NA_Target                             = Skill_NoTarget + 1,
        Skill_Seal                                  = Skill_NA_Target + 1,
        Skill_Seal_Target_Fortress                  = Skill_Seal + 1,
        Skill_NA_Context                            = Skill_Seal_Target_Fortress + 1,
        Skill_NoCharge                              = Skill_NA_Context + 1,
        Skill_NoRemainCall                          = Skill_NoCharge + 1,
        Avoid_Combat                                = Skill_NoRemainCall + 1,
        Avoid_Capture                               = Avoid_Combat + 1,
        Avoid_Build                                 = Avoid_Capture + 1,
        Fortress_MaxLv                              = Avoid_Build + 1,
        Skill_AlreadyEquip                          = Fortress_MaxLv + 1,

        /// <summary>
        /// The _C_ block starts at 15000001 and ends with _C_NickName_Used at 15000004.
        /// </summary>
        _C_Error                                    = 15000001,
        _C_NeedUpdate                               = _C_Error + 1,
        _C_NickName_NoRight                         = _C_NeedUpdate + 1,
        _C_NickName_Used                            = _C_NickName_NoRight + 1,
    }

    public enum FreeBonusChestType
    {
        None = 0,
        Common = 1,
    }

    /// <summary>
    /// Start shares the value 1000001 with ErrorCode.EC_InGame. The two are separate types, so
    /// comparing raw integers cannot tell them apart.
    /// </summary>
    public enum GameCenterErrorCode
    {
        None                = 0,
        Start= 1000001,
        Already_FindGame    = Start + 1,
        Matched = Already_FindGame + 1
    }

    /// <summary>
    /// Dual is 0, so a default GameMode is Dual, not Tutorial.
    /// </summary>
    public enum GameMode
    {
        Dual = 0,
        Tutorial = 1,
    }

    /// <summary>
    /// FindGame is 0, so a newly created state reads as FindGame. The remaining states take 1 to 4
    /// in listed order.
    /// </summary>
    public enum GamePlayerState
    {
        FindGame = 0,
        WaitAcceptForMatch = 1,
        AcceptedForMatch = 2,
        WaitInGame = 3,
        InGame = 4
    }

    public enum GamePointBonusChestType
    {
        None = 0,
        KO = 1,
        SlayerBoss = 2,
        Combo = 3,
    }

    /// <summary>
    /// N is 0 and is therefore the default value.
    /// </summary>
    public enum GenderType
    {
        N = 0,
        M = 1,
        F = 2
    }

    /// <summary>
    /// WaitCompleate and WaitLeague have no initializer, so they take 4 and 5 after Compleate = 3.
    /// The lobby protocol LeagueState is a separate enum with different values.
    /// </summary>
    public enum LeagueState
    {
        Normal = 0,
        Calculate = 1,
        WaitRetry = 2,
        Compleate = 3,
        WaitCompleate,
        WaitLeague
    }

    /// <summary>
    /// The chain from None gives CashPoints 1, RestTimes 2, GRPoints 3.
    /// </summary>
    public enum MMRStats_Key
    {
        None        = 0,
        CashPoints  = None + 1,
        RestTimes   = CashPoints + 1,
        GRPoints    = RestTimes + 1
    }

    /// <summary>
    /// The values step by 100 (bbup 100, package 200, checkattendance 300, league 400), while
    /// gmTool sits apart at 200001. None of them is 0, so a default value matches no member.
    /// </summary>
    public enum MailBoxRcvType
    {
        bbup=100,
        package=200,
        checkattendance=300,
        league=400,
        gmTool=200001
    }

    /// <summary>
    /// GooglePlay is 1 and IOS is 200. With no zero member, an unset field matches no name.
    /// </summary>
    public enum MarketType
    {
        GooglePlay = 1,

        IOS = 200,
    }

    /// <summary>
    /// Values start at 1, so 0 is unnamed here too.
    /// </summary>
    public enum OSType
    {
        Android = 1,

        IOS = 2,

        Windows=3,
    }

    /// <summary>
    /// Groups by range: 1 to 2, then 1001, then 2001 to 2007 (CaptainCard 2001 through Pack_Coupon
    /// 2007), then 3001, then medals 4001 to 4003 (Boss, Combo, Ko), then 100001 to 100003, and
    /// last 200001 to 200002.
    /// </summary>
    public enum RewardType
    {
        None = 0,

        Reward_FC_Gold = 1,
        Reward_FC_Gem = 2,

        Reward_TC_Rum = 1001,
        
        Reward_ITM_CaptainCard = 2001,
        Reward_ITM_ShipCard = Reward_ITM_CaptainCard + 1,
        Reward_ITM_CrewCard = Reward_ITM_ShipCard + 1,
        Reward_ITM_MovingDice = Reward_ITM_CrewCard + 1,
        Reward_ITM_CombatDice = Reward_ITM_MovingDice + 1,
        Reward_Pack_TCBox = Reward_ITM_CombatDice + 1,
        Reward_Pack_Coupon = Reward_Pack_TCBox + 1,

        Reward_Game_BTPT = 3001,

        Reward_Medal_Boss = 4001,
        Reward_Medal_Combo = Reward_Medal_Boss + 1,
        Reward_Medal_Ko = Reward_Medal_Combo + 1,

        Reward_Class_CaptainCard_Grade=100001,
        Reward_Class_ShipCard_Grade = 100002,
        Reward_Class_CrewCard_Grade = 100003,

        Reward_TimeSec_OnlyAd = 200001,
        Reward_Card_OnlyAd = Reward_TimeSec_OnlyAd + 1,
    }

    /// <summary>
    /// Numbering starts at 3. Values 0 to 2 have no member, so casting them gives unnamed corners.
    /// </summary>
    public enum ShopCorner
    {
        Gem             = 3,
        Gold            = 4,
        TreasureBox     = 5,
        DailyCard       = 6,
        Package_Combine = 7,
        Dice            = 8,
    }

    public enum ShopItemPaymentCategory
    {
        None = 0,
        IAP = 1,
        Assets = 2,
    }

    /// <summary>
    /// range is 0, so an unset range type reads as range.
    /// </summary>
    public enum  SkillEffect_RangeType
    {
        range = 0,

        all = 1,

        range_random = 2,

        cur = 3,

        self = 4,
    }

    public enum  SkillEffect_TargetType
    {
        None = 0,

        Captain = 1,

        Fortress = 2,

        MapTile = 3,

        Me = 4,

        Ship = 5,

        boss = 6,
    }

    /// <summary>
    /// Any equals Self | Enemy (0x1 | 0x2 = 0x3). A bitwise test such as (spec &amp; Self) != 0 is
    /// true for both Self and Any.
    /// </summary>
    public enum SkillEffect_TeamSpec
    {
        None                    = 0x0,

        Self                    = 0x0001,

        Enemy                   = 0x0002,

        Any                     = 0x0003,
    }

    public enum eDestroyedWise
    {
        none = 0,
        increase=1,
        decrease=2,
        TURN_NUM=3,
        TIME=4,
        WHEN_TURN_RETURN=5
    }

    /// <summary>
    /// Only none has a number. The rest follow implicitly: btptGain 1, goldGain 2, medalbossGain 3,
    /// medalcomboGain 4, medalkoGain 5, sectionRate 6.
    /// </summary>
    public enum eDiceOpt
    {
        none = 0, 
        
        btptGain,

        goldGain,

        medalbossGain,

        medalcomboGain,

        medalkoGain,

        sectionRate,
    }

    /// <summary>
    /// Middle is 2 and High is 1, so numeric order is not Low, Middle, High. Comparing values ranks
    /// Middle above High.
    /// </summary>
    public enum eOptRange
    {
        Low = 0,
        High = 1,
        Middle = 2
    }  

    public enum ePackKind
    {
        None =0,
        Stable=1,
        Unstable=2        
    }
        
    /// <summary>
    /// SB members chain from 128 (SB_Beginner 129, SB_BattleBoard 130) and UB members from 256
    /// (UB_Legend 257 through UB_Popular 263). Because both bases are single bits, value &amp; 128
    /// or value &amp; 256 separates the two families for every member listed.
    /// </summary>
    public enum ePackType
    {
        None = 0,
        SB = 128,
        SB_Beginner = SB+1,
        SB_BattleBoard = SB_Beginner+1,
        UB = 256,
        UB_Legend=UB+1,
        UB_Epic = UB_Legend+1,
        UB_Season = UB_Epic+1,
        UB_NewCard = UB_Season + 1,
        UB_Finance = UB_NewCard + 1,
        UB_Frontier = UB_Finance + 1,
        UB_Popular = UB_Frontier+1
    }   
    
    public enum eSlotType
    {
        baseOpt = 0,
        addOpt = 1
    }      

    
}

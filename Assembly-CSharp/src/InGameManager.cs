/*
 * Connects the in-game mode object to the on-screen interface. Calls coming from the mode update
 * the cached health, gold and boss values, then pass to GameGUIManager, TileManager, PageManager
 * or DiceManager to be shown. Player choices go the other way: popup and button callbacks turn
 * them into plain values and send them to the active mode child by method name through
 * SendMessage. Effect and trap objects placed on the board are owned in dicEffect, keyed by server
 * sequence id, so later notices can finish, update or destroy them, and a reconnect rebuilds them
 * from scratch. Awake must run before any reply is forwarded, because it locates the mode child.
 */
using System.Collections.Generic;
using UnityEngine;
using DLL_Common.Enums.GameRoom;
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Protocol.GameRoom.Tutorial;
using DLL_DataTables;
using DLL_DataTables.InGames;
using DLL_DataTables.BattleBoards;
using DLL_Common.Enums;
using DLL_Common.Protocol;

// 인게임 GameObject(InGameObject) -> Mode(Rull) -> 인게임 관리(InGameManager) -> UI(GameGUIManager)
public class InGameManager : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance, filled lazily on first access rather than in Awake.
    /// </summary>
    private static InGameManager _instance;

    /// <summary>
    /// Each enum name must match the name of a child under the Mode root, because Awake finds the
    /// child to activate with mode.ToString().
    /// </summary>
    public enum MODE
    {
        WebSocket,              // 웹소켓 플레이모드
    }

    /// <summary>
    /// Read once in Awake to choose the mode child; changing it later does not change rull.
    /// </summary>
    public MODE mode;                  // 인게임 모드 종류
    public Transform rootMode;         // 인게임 모드 관리 루트
    /// <summary>
    /// The active mode child found in Awake. Every player reply in this class is sent to it by
    /// SendMessage, so it must be non-null before any of those calls run.
    /// </summary>
    private Transform rull;            // 인게임 모드
    /// <summary>
    /// Cached gold totals as last reported by the server; the Up and Down setters overwrite them
    /// with new totals, not with deltas.
    /// </summary>
    public int myGold;                // 내 골드
    public int yourGold;              // 상대 골드
    /// <summary>
    /// The Set and Down health setters clamp these at zero, but the Up setters store the value
    /// unchanged.
    /// </summary>
    public int myHealth;               // 내 캡틴 건강
    public int yourHealth;             // 상대 캡틴 건강
    public int myMaxHealth;            // 내 캡틴 건강
    public int yourMaxHealth;          // 상대 캡틴 건강
    /// <summary>
    /// Seeded from the board table in IngameMatch, then replaced by server values through SetBossHP
    /// and ReconnectGame, and forced to zero by BossKill.
    /// </summary>
    public int bossHealth;             // 보스 캡틴 건강
    public int bossMaxHealth;          // 보스 캡틴 건강
    public GameObject myHorse;        // 말 오브젝트
    public GameObject yourHorse;      // 말 오브젝트
    /// <summary>
    /// Set only in IngameMatch from the ready notice; ReconnectGame does not refresh these two.
    /// </summary>
    public Notice_BeReadyGame.PlayerInfo player_info;           // 내 정보
    public Notice_BeReadyGame.PlayerInfo other_info;            // 상대 정보
    /// <summary>
    /// Owns every attached effect or trap GameObject, keyed by the server's effect sequence id.
    /// Dictionary.Add throws on a repeated key, so ReconnectGame empties the dictionary first.
    /// Entries leave only through SNotice_SEN_Remove or RemoveAllEffect, and both also destroy the
    /// objects.
    /// </summary>
    public Dictionary<long, GameObject> dicEffect = new Dictionary<long, GameObject>();
    /// <summary>
    /// Reset to true by every SetRound; no code in this class sets it to false.
    /// </summary>
    public bool canSkill = true;

    /// <summary>
    /// 해제 카운트
    /// </summary>
    private int count_Remove_EquipSkill;
    /// <summary>
    /// 해제 후 옵션
    /// </summary>
    private CompleteSubNotification Complete_Remove_EquipSkill;

    /// <summary>
    /// Returns the cached instance, or else the first InGameManager in the loaded scenes, or else a
    /// new GameObject with a fresh component. The tests use Unity's overloaded bool conversion, so
    /// an instance that has been destroyed counts as missing and is looked up again.
    /// </summary>
    public static InGameManager Instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(InGameManager)) as InGameManager;
                if (!_instance)
                {
                    var _go = new GameObject();
                    _go.name = "InGameManager";
                    _instance = _go.AddComponent(typeof(InGameManager)) as InGameManager;
                }
            }
            return _instance;
        }
    }

    private void Awake()
    {    
        // The Mode root may sit at any depth below this object; its children are the available
        // mode objects.
        rootMode = Util.FindChildRecursive(gameObject.transform, "Mode");

        // 1.Hide All Mode
        var _count = rootMode.childCount;
        // Every mode child is deactivated first, so at most one of them is active to receive the
        // SendMessage calls.
        for (var i = 0; i < _count; i++)
        {
            rootMode.GetChild(i).gameObject.SetActive(false);
        }

        // 2.Show Selected Mode
        rull = Util.FindChildRecursive(rootMode, mode.ToString());
        // If no child is named after the mode, rull stays null and every mode child stays hidden.
        if (rull == null)
        {
            Debug.LogWarning("Can't Find Rull");
            return;
        }
        rull.gameObject.SetActive(true);
    }

    private void Start()
    {
        // Frees assets no longer referenced, then switches to the in-game sound set and background
        // track.
        Resources.UnloadUnusedAssets();
        SoundManager.Instance.SetBaseSoundEffect();
        SoundManager.Instance.BGMOn_Name("BGM_2");
    }

    #region 재접속

    /// <summary>
    /// Rebuilds the whole board from a rejoin response. Order matters: dice, popups, tile
    /// highlights and every owned effect are torn down first, so the efseqids sent again can be
    /// added to dicEffect without a duplicate-key exception. Then the round, both players, boss
    /// health, buildings, captain positions and finally the attached equipment are restored.
    /// </summary>
    public void ReconnectGame(Response_ReJoinGame _res)
    {
        AllHide_UI();
        RemoveAllEffect();

        // 타일 정보 초기화
        TileManager.Instance.ClearAllBuild();

        // 라운드 정보
        GameGUIManager.Instance.SetRound(_res.curTurnIdx, _res.curRound);

        // 플레이어 정보
        foreach (var _player in _res.players)
        {
            // Players are told apart by comparing each uid with the signed-in account uid; any
            // entry that is not mine is treated as the opponent.
            if (_player.uid == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                SetPlayerMe(_player);
            }
            else
            {
                SetPlayerYou(_player);
            }
        }

        // 5. UI 보여주기
        GameGUIManager.Instance.ShowGUI_Reconnect();

        // 보스 정보
        bossHealth = _res.boss.curHP;
        // Only the current boss health is restored here; bossMaxHealth keeps whatever value it
        // already held.
        GameGUIManager.Instance.SetHealthBoss();

        // 타일 설정 : 건축물 위치, 돈 뺏긴 타일 등
        foreach (var _tile in _res.tiles)
        {
            // Tiles without a fort have nothing to rebuild and are skipped.
            if (_tile.fort != null)
            {
                TileManager.Instance.SetBuildTile_Reconnect(_tile.fort);
            }
        }

        // 말 설정 : 말 위치
        foreach (var _horse in _res.horse)
        {
            // Captains are placed directly on their saved tile indexes, with no movement animation
            // path through MoveCaptain_Me or MoveCaptain_You.
            GameGUIManager.Instance.DirectMoveCaptain_Reconnect(_horse.oweruid, _horse.idx);
        }

        // 말 장비 설정 : 아이템 : 효과 스크립트, 타겟 이펙트
        foreach (var _equip in _res.horse_equips)
        {
            // Each captain-equipment effect is recreated with its current turn count and
            // registered under its efseqid, so later Finish, TurnInfo or Remove notices can find
            // it.
            var _effect = GameGUIManager.Instance.AttachEffect_Captain_Reconnect(_equip.casteruid, _equip.targetuid, _equip.efidx, _equip.curtrun, _equip.efseqid);
            dicEffect.Add(_equip.efseqid, _effect);
        }

        // 과녁 장비 설정 : 트랩, 과녁 스크립트, 타겟 이펙트
        foreach (var _equip in _res.fort_equips)
        {
            //트랩
            if (_equip.category == EffectCategory.trap)
            {
                // A fort equipment entry is rebuilt only when its category is the trap category
                // here or the nest category below; entries of any other category are skipped.
                var _trap = GameGUIManager.Instance.AttachTrap_Reconnect(_equip.casteruid, _equip.tileidx, _equip.efidx);
                dicEffect.Add(_equip.efseqid, _trap);
            }

            // 둥지
            if (_equip.category == EffectCategory.fort)
            {
                // Nests need more state than traps: current and max turn, destruction rule, effect
                // type and sequence id, all taken from the saved entry.
                var _effect = GameGUIManager.Instance.AttachEffect_Fortress_Reconnect(_equip.casteruid, _equip.tileidx, _equip.efidx, _equip.curtrun, _equip.maxturn, _equip.wise, _equip.efseqid, _equip.type);
                dicEffect.Add(_equip.efseqid, _effect);
            }
        }
    }

    // 내 플레이어.
    private void SetPlayerMe(Response_ReJoinGame.Player _player)
    {
        // 캡틴
        myMaxHealth = _player.maxHP;
        // Max health is stored before the current value is set. Only the first card-info entry is
        // read, with its first captain and first ship slot, so an empty list there throws
        // ArgumentOutOfRangeException before the crew and pass state are restored.
        SetHealthMe(_player.curHP);

        //골드
        SetGoldMe(_player.curGold);

        // 캡틴 발동 턴
        GameGUIManager.Instance.SetCoolTurn(_player.cardinfos[0].captains[0].cidx, _player.cardinfos[0].captains[0].curCharge, _player.cardinfos[0].captains[0].maxCharge);

        // 선박 발동 턴
        GameGUIManager.Instance.SetCoolTurn(_player.cardinfos[0].ships[0].cidx, _player.cardinfos[0].ships[0].curCharge, _player.cardinfos[0].ships[0].maxCharge);

        // 선원 발동 여부
        foreach (var _crew in _player.cardinfos[0].crews)
        {
            // Each crew card's used flag is pushed to its button by card index.
            GameGUIManager.Instance.buttonManager.Set_CardState(_crew.cidx, _crew.bUsed);
        }

        // 방어 횟수
        GameGUIManager.Instance.ShowPassCard_Me(_player.passcnt, true);
    }

    // 다른 사람.
    private void SetPlayerYou(Response_ReJoinGame.Player _player)
    {
        // 캡틴
        yourMaxHealth = _player.maxHP;
        // The opponent's card cooldowns are not restored; only health, gold, the remaining crew
        // count and the pass count are shown for them.
        SetHealthYou(_player.curHP);

        //골드
        SetGoldYou(_player.curGold);

        // 남은 선원의 수
        var _unusedCrewCount = 0;
        // Counts the opponent's crew cards that are still unused. For five crews with two used
        // this gives 3, which is shown as their remaining deck size.
        foreach (var _crew in _player.cardinfos[0].crews)
        {
            if (_crew.bUsed == false)
            {
                _unusedCrewCount++;
            }
        }
        Debug.Log(_unusedCrewCount);
        GameGUIManager.Instance.SetCrewDeckCountYou(_unusedCrewCount);

        // 방어 횟수
        GameGUIManager.Instance.ShowPassCard_Other(_player.passcnt, true);
    }

    #endregion

    /// <summary>
    /// Resets dice, hides the roll control, closes every page and clears skill-target highlighting
    /// on all tiles. ReconnectGame calls it before rebuilding.
    /// </summary>
    public void AllHide_UI()
    {
        GameGUIManager.Instance.ResetDice();
        GameGUIManager.Instance.HideRoll();
        PageManager.Instance.AllClose();
        TileManager.Instance.SetSkillLandAll(false, null);
    }

    /// <summary>
    /// Passes through to the interface, which holds the captain's current tile sequence. The dice
    /// preview methods use it as their starting point.
    /// </summary>
    public int GetSeqCaptainMe()
    {
        return GameGUIManager.Instance.GetSeqCaptinMe();
    }

    public int GetSeqCaptainOther()
    {
        return GameGUIManager.Instance.GetSeqCaptinYou();
    }

    /// <summary>
    /// 스킬 사용 불가 띄우기
    /// </summary>
    public void OnCanNotUseSkill(int _eidx)
    {
        // An error code missing from the table still shows the message, with an empty caption.
        string _caption = string.Empty;
        var _data = ConfigData.theErrorCodeTable.erlist.Find(p => p.idx == _eidx);
        if (_data != null)
        {
            _caption = Util.GetCaption(_data.caption);
        }
        GameGUIManager.Instance.OnCanNotUseSkill(_caption);
    }

    #region Match

    /// <summary>
    /// 경기시작=>튜토리얼에서 온다.
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void IngameMatch(Notice_BeReadyGame _notice, DelegateClose _dele)
    {
        // Tutorial state is set first, before the board, health and decks are filled in.
        GameGUIManager.Instance.SetTutorial(_notice.tuto_step);

        // 보드 판
        GameGUIManager.Instance.SetBattleBoard(_notice.bbidx, _notice.tilelist_key);

        //보스 체력
        BattleMapDesc _res = ConfigData.theBattleBoardDataTable.map_list.Find(p => p.tilelist_key == _notice.tilelist_key);
        // A board entry must exist for this tilelist_key, otherwise _res is null and reading
        // boss_HP throws. Max and current boss health both start at the table value.
        bossMaxHealth = _res.boss_HP;
        bossHealth = _res.boss_HP;
        GameGUIManager.Instance.SetHealthBoss();
        GameGUIManager.Instance.SetHealthBossMax(bossHealth);

        // Each player entry is sorted into mine or the opponent's by uid, and the same fields are
        // filled for both sides.
        foreach (var _info in _notice.playerinfolist)
        {
            // 내가 누군지 확인하기.
            if (_info.primeinfo.uid == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                // Keeps the whole entry so other code can read my deck and profile later.
                player_info = _info;

                // 내 캡틴 체력
                SetHealthMe(_info.primeinfo.curHP);
                myMaxHealth = _info.primeinfo.maxHP;
                GameGUIManager.Instance.SetMaxHealthMe(_info.primeinfo.maxHP);

                //내 골드
                SetGoldMe(_info.primeinfo.curGold);

                // 덱을 설정.
                GameGUIManager.Instance.SetMyDeck(_info.deck);

                // 말 출력
                GameGUIManager.Instance.SetMyCaptainID(_info.deck.captainSlots[0].card_idx);
                // The card in the first captain slot decides which horse is shown. The last
                // argument is -10 for my horse and 20 for the opponent's.
                GameGUIManager.Instance.SetHorse(true, _info.deck.captainSlots[0].card_idx, -10);

                // 주사위 설정.
                eDiceOpt _diceOpt = eDiceOpt.none;
                // The dice option comes from the first ability entry on the first dice slot, and
                // stays Normal when there are no entries. The opponent's dice below use the same
                // rule.
                if (_info.deck.mdiceSlots[0].ab.add_list.Count > 0)
                {
                    _diceOpt = _info.deck.mdiceSlots[0].ab.add_list[0].dice_opt;
                }
                DiceManager.Instance.SetDice_Me(_id: _info.deck.mdiceSlots[0].dice_idx,
                                                _opt: _diceOpt);
            }
            // 상대 정보.
            else
            {
                // Any player whose uid is not mine lands here; with more than one such entry, the
                // last one processed is kept.
                other_info = _info;

                // 상대 캡틴 체력
                SetHealthYou(_info.primeinfo.curHP);
                yourMaxHealth = _info.primeinfo.maxHP;
                GameGUIManager.Instance.SetMaxHealthYou(_info.primeinfo.maxHP);

                //상대 골드
                SetGoldYou(_info.primeinfo.curGold);

                // 덱을 설정.
                GameGUIManager.Instance.SetOtherDeck(_info.deck);

                // 말 출력
                GameGUIManager.Instance.SetOtherCaptainID(_info.deck.captainSlots[0].card_idx);
                // The opponent's horse is set up the same way as mine, from the card in their
                // first captain slot.
                GameGUIManager.Instance.SetHorse(false, _info.deck.captainSlots[0].card_idx, 20);

                // 정보 표시
                GameGUIManager.Instance.SetInfoOther(_info.primeinfo.nickname, _info.primeinfo.btpt, _info.primeinfo.streakwin, _info.primeinfo.league_grade);

                // 주사위 설정.
                eDiceOpt _diceOpt = eDiceOpt.none;
                if (_info.deck.mdiceSlots[0].ab.add_list.Count > 0)
                {
                    _diceOpt = _info.deck.mdiceSlots[0].ab.add_list[0].dice_opt;
                }
                DiceManager.Instance.SetDice_You(_id: _info.deck.mdiceSlots[0].dice_idx,
                                                _opt: _diceOpt);
            }
        }

        // The caller's close delegate goes to the start page together with the notice, instead of
        // being called here.
        PageManager.Instance.OpenPageParam<Notice_BeReadyGame>("Game_Start", _notice, _dele);
        GameGUIManager.Instance.InitHealth(myHealth, yourHealth);

        // 방어 대포 체력 찾기
        BattleBoardTile _tile = ConfigData.theBattleBoardDataTable.tileList.Find(p => p.kidx == _notice.bbidx && p.fortbuildtype == BattleBoardTileFortBuildType.Atk);
        // The low-health warning threshold comes from the level-1 MethodSet building cost of this
        // board's cannon tile. If either the tile or its cost row is missing, the threshold
        // becomes 3.
        if (_tile == null)
        {
            iWarningHp = 3;
            return;
        }

        BuildingCostRule _cost = ConfigData.theBattleBoardDataTable.bdcostList.Find(p => p.gidx == _tile.bdcost_refid && p.lv == 1 && p.type == BuildingCostRule.ContextType.MethodSet);
        if (_cost == null)
        {
            iWarningHp = 3;
            return;
        }

        // A cost row with costvalue 4, for example, makes 4 the threshold passed to every later
        // SetWarning call.
        iWarningHp = _cost.costvalue;
    }

    public void IngameStart(Notice_StartGame _notice, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.ShowGUI(_notice, _dele);
    }

    #endregion

    #region Gold

    private int iWarningGold = -10000;

    /// <summary>
    /// 골드 설정.
    /// </summary>
    /// <param name="_value"></param>
    public void SetGoldMe(int _value)
    {
        // Stores the absolute total. Unlike SetGoldMeDown and SetGoldMeUp, no change amount is
        // passed to the interface.
        myGold = _value;
        GameGUIManager.Instance.SetPlayerGoldMe();
    }

    /// <summary>
    /// 골드 설정.
    /// </summary>
    /// <param name="_value"></param>
    public void SetGoldYou(int _value)
    {
        yourGold = _value;
        GameGUIManager.Instance.SetPlayerGoldYou();
    }

    /// <summary>
    /// _gold is the new total and _value the change amount passed to the interface. Paying a toll
    /// of 30 from 100 arrives as (70, 30).
    /// </summary>
    public void SetGoldMeDown(int _gold, int _value)
    {
        myGold = _gold;
        GameGUIManager.Instance.SetGoldMeDown(_value);
    }

    public void SetGoldMeUp(int _gold, int _value)
    {
        myGold = _gold;
        GameGUIManager.Instance.SetGoldMeUp(_value);
    }

    /// <summary>
    /// Same split as SetGoldMeDown, applied to the opponent's total.
    /// </summary>
    public void SetGoldYouDown(int _gold, int _value)
    {
        yourGold = _gold;
        GameGUIManager.Instance.SetGoldYouDown(_value);
    }

    public void SetGoldYouUp(int _gold, int _value)
    {
        yourGold = _gold;
        GameGUIManager.Instance.SetGoldYouUp(_value);
    }

    /// <summary>
    /// Stolen-gold notices go straight to the interface, which gets the whole notice and the
    /// completion callback. No cached gold value changes here.
    /// </summary>
    public void Set_Stolen(SNotice_SEN_Gold_Stolen _notice, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.Set_Stolen(_notice, _dele);
    }

    #endregion

    #region Hit / Heal / Down

    /// <summary>
    /// Default used until IngameMatch overwrites it from the board table. It is passed to
    /// SetWarning after every health change.
    /// </summary>
    private int iWarningHp = 5;

    /// <summary>
    /// 내 캡틴 피끔. (FX_horse_hit_02)
    /// </summary>
    public void CaptainHit_Me(string _effect, DeleGenericNoParam _dele, bool playHit = true, bool slow = false)
    {
        // The effect name picks the hit animation. playHit and slow are passed through unchanged.
        GameGUIManager.Instance.CaptainHit_Me(_effect, _dele, playHit, slow);
    }

    /// <summary>
    /// 내 캡틴 피끔. (FX_horse_hit_02)
    /// </summary>
    public void CaptainHit_Me(string _effect, DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2> _dele, SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true, bool slow = false)
    {
        // This overload hands the damage notice to the interface with a callback that receives
        // that same notice.
        GameGUIManager.Instance.CaptainHit_Me(_effect, _dele, _notice, playHit, slow);
    }

    /// <summary>
    /// 상대 캡틴 피끔. (FX_horse_hit_02)
    /// </summary>
    public void CaptainHit_You(string _effect, DeleGenericNoParam _dele, bool playHit = true, bool slow = false)
    {
        GameGUIManager.Instance.CaptainHit_You(_effect, _dele, playHit, slow);
    }

    /// <summary>
    /// Forwards the opponent's hit with the damage notice and its typed callback.
    /// </summary>
    public void CaptainHit_You(string _effect, DeleGenericOneParam<SNotice_SEN_Captain_HP_Damage_2> _dele, SNotice_SEN_Captain_HP_Damage_2 _notice, bool playHit = true, bool slow = false)
    {
        GameGUIManager.Instance.CaptainHit_You(_effect, _dele, _notice, playHit, slow);
    }


    /// <summary>
    /// 내 캡틴 회복.
    /// </summary>
    public void CaptainHeal_Me()
    {
        // Only the animation is triggered; the cached health is changed through the SetHealth
        // methods.
        GameGUIManager.Instance.CaptainHeal_Me();
    }

    /// <summary>
    /// 상대 캡틴 회복.
    /// </summary>
    public void CaptainHeal_You()
    {
        GameGUIManager.Instance.CaptainHeal_You();
    }

    /// <summary>
    /// 내 캡틴 금액 탈출.
    /// </summary>
    public void CaptainGoldDown_Me()
    {
        // Display only; the gold fields are not changed here.
        GameGUIManager.Instance.CaptainGoldDown_Me();
    }

    /// <summary>
    /// 상대 캡틴 금액 탈줄ㅊ.
    /// </summary>
    public void CaptainGoldDown_You()
    {
        GameGUIManager.Instance.CaptainGoldDown_You();
    }

    #endregion

    #region Health

    /// <summary>
    /// 체력 설정.
    /// </summary>
    /// <param name="_health"></param>
    public void SetHealthMe(int _health)
    {
        // Negative values are clamped, so a server value of -3 is stored and shown as 0.
        myHealth = _health;

        if (myHealth < 0)
            myHealth = 0;

        GameGUIManager.Instance.SetPlayerHealthMe();
    }

    /// <summary>
    /// 체력 설정.
    /// </summary>
    /// <param name="_health"></param>
    public void SetHealthYou(int _health)
    {
        // Same clamp as SetHealthMe, applied to the opponent.
        yourHealth = _health;

        if (yourHealth < 0)
            yourHealth = 0;

        GameGUIManager.Instance.SetPlayerHealthYou();
    }

    /// <summary>
    /// _health is the server's resulting total and _value the damage amount. The total is clamped
    /// at zero before the interface animates the loss.
    /// </summary>
    public void SetHealthMeDown(int _health, int _value, DeleGenericNoParam _dele = null, bool _horseAnim = true)
    {
        myHealth = _health;

        if (myHealth < 0)
            myHealth = 0;
        
        GameGUIManager.Instance.SetHealthMeDown(_value, _dele, _horseAnim);
        // The warning is checked after the cached value is updated, so it sees both players'
        // current health against iWarningHp.
        GameGUIManager.Instance.SetWarning(myHealth, yourHealth, iWarningHp);
    }

    /// <summary>
    /// Health gains are stored as given, without the zero clamp, and the warning is checked again
    /// because a heal can lift a player back over the threshold.
    /// </summary>
    public void SetHealthMeUp(int _health, int _value)
    {
        myHealth = _health;
        GameGUIManager.Instance.SetHealthMeUp(_value);
        GameGUIManager.Instance.SetWarning(myHealth, yourHealth, iWarningHp);
    }

    /// <summary>
    /// Opponent counterpart of SetHealthMeDown, with the same clamp and warning check.
    /// </summary>
    public void SetHealthYouDown(int _health, int _value, DeleGenericNoParam _dele = null, bool _horseAnim = true)
    {
        yourHealth = _health;

        if (yourHealth < 0)
            yourHealth = 0;

        GameGUIManager.Instance.SetHealthYouDown(_value, _dele, _horseAnim);
        GameGUIManager.Instance.SetWarning(myHealth, yourHealth, iWarningHp);
    }

    /// <summary>
    /// Opponent heal. The optional delegate goes to the interface, which SetHealthMeUp does not
    /// offer.
    /// </summary>
    public void SetHealthYouUp(int _health, int _value, DeleGenericNoParam _dele = null)
    {
        yourHealth = _health;
        GameGUIManager.Instance.SetHealthYouUp(_value, _dele);
        GameGUIManager.Instance.SetWarning(myHealth, yourHealth, iWarningHp);
    }

    /// <summary>
    /// Stores the server's boss value and refreshes the boss bar; the max value is unchanged.
    /// </summary>
    public void SetBossHP(int _hp)
    {
        bossHealth = _hp;
        GameGUIManager.Instance.SetHealthBoss();
    }

    #endregion

    #region Round

    /// <summary>
    /// 라운드 설정.
    /// </summary>
    /// <param name="_turn"></param>
    /// <param name="_round"></param>
    public void SetRound(int _turn, int _round)
    {
        // Each new round allows skills again before the round display updates.
        canSkill = true;
        GameGUIManager.Instance.SetRound(_turn, _round);
    }

    #endregion

    #region Battle

    ///캡틴 합류
    public void MoveCaptainFight_Me(DeleGenericNoParam _param)
    {
        // The delegate is passed on so the mode learns when the captain has reached the fight
        // position.
        GameGUIManager.Instance.MoveCaptainFight_Me(_param);
    }

    public void MoveCaptainFight_Other(DeleGenericNoParam _param)
    {
        GameGUIManager.Instance.MoveCaptainFight_Other(_param);
    }

    //캡틴 배틀 다이스 준비.
    public void ReadyDiceFightCaptain(Notice_RollCombatDiceForCaptainCombatAsk _notice, DelegateClose _dele)
    {
        // The captain battle and the siege battle share the popup_battle page. SetCombatBuff
        // checks that page by name to tell whether a fight is in progress.
        PageManager.Instance.OpenPageParam<Notice_RollCombatDiceForCaptainCombatAsk>("popup_battle", _notice, _dele);
    }

    public void FightCaptainRollDice(float _gagebar)
    {
        // The gauge fraction is scaled to a whole percent by truncation: 0.237 becomes 23, and 1.0
        // becomes 100.
        var _value = (int)(_gagebar * 100f);
        // The receiver is found by method name on the mode object. With DontRequireReceiver, a
        // missing or renamed handler is ignored without any error.
        rull.SendMessage("Reply_RollCombatDiceForCaptainCombat", _value, SendMessageOptions.DontRequireReceiver);
        GameGUIManager.Instance.HideFightRoll();
    }

    //캡틴 배틀 다이스 결과 처리.
    public void FightCaptainResultDice_Me(List<int> _diceList, bool _cri, DeleGenericNoParam _dele)
    {
        // The crit flag is passed only for my own roll; the opponent's result below has no crit
        // flag.
        GameGUIManager.Instance.RollDiceFightMe(_diceList, _cri, _dele);
    }

    public void FightCaptainResultDice_You(List<int> _diceList, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.RollDiceFightYou(_diceList, _dele);
    }

    //캡틴 배틀 승패 결과.
    public void FightCaptainResult(int _me, int _you, int _meHP, int _youHP, int _dmg, DeleGenericNoParam _dele)
    {
        // The server's dice totals, resulting health values and damage all go to the interface in
        // one call.
        GameGUIManager.Instance.CaptainFightResult(_me, _you, _meHP, _youHP, _dmg, _dele);
    }

    #endregion

    #region Tile

    // 요새끼리 싸우기
    public void TileFortressAttack(Notice_FortressAttackInvader _notice, DelegateClose _dele)
    {
        // A fortress attack on an invader uses its own tile battle page.
        PageManager.Instance.OpenPageParam<Notice_FortressAttackInvader>("popup_battle_Tile", _notice, _dele);
    }

    // 타일싸움
    /// <summary>
    /// 1.타일 주인이 누구인지 확인
    /// 1-1.내가 타일 주인일 경우 요새 싸우는 팝업.
    /// 1-2.상대가 타일 주인일 경우 통행료 내는 팝업.
    /// </summary>
    public void TileFightAsk(Notice_SiegeWarAsk _notice)
    {
        // The popup's yes/no answer comes back through TileFingtAnswer, which passes it on to the
        // mode object.
        var _dele = new DeleGenericOneParam<bool>(TileFingtAnswer);
        // The skill window is shown alongside the siege question.
        GameGUIManager.Instance.ShowSkillTime();
        PageManager.Instance.OpenPageParamDele<Notice_SiegeWarAsk, bool>("popup_use_skill_attack", _notice, _dele);
    }

    private void TileFingtAnswer(bool _battle)
    {
        rull.SendMessage("Reply_SiegeWarAsk", _battle, SendMessageOptions.DontRequireReceiver);
    }

    public void TileFightPayToll(Notice_ReplySiegeWarAsk_PayToll _notice)
    {
        // The player named as giver loses gold and the other gains it. Both sides use the server's
        // new totals, and the same toll amount is used for both displays.
        if (_notice.giver.uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            SetGoldMeDown(_notice.giver.curGold, _notice.toll);
            SetGoldYouUp(_notice.receiver.curGold, _notice.toll);
        }
        else
        {
            SetGoldMeUp(_notice.receiver.curGold, _notice.toll);
            SetGoldYouDown(_notice.giver.curGold, _notice.toll);
        }
        // The mode object is told only after both gold values have been updated.
        CompletePayToll(_notice);
    }

    private void CompletePayToll(Notice_ReplySiegeWarAsk_PayToll _notice)
    {
        rull.SendMessage("OnCompletePayToll", _notice, SendMessageOptions.DontRequireReceiver);
    }

    public void TileFortressFighting(Notice_RollCombatDiceForSiegeWarAsk _notice, DelegateClose _dele)
    {
        // Siege combat rolls reuse the same battle popup as captain combat.
        PageManager.Instance.OpenPageParam<Notice_RollCombatDiceForSiegeWarAsk>("popup_battle", _notice, _dele);
    }

    public void FightFortressRollDice(float _gagebar)
    {
        var _value = (int)(_gagebar * 100f);
        // Same percent truncation as the other rolls, sent to the siege handler.
        rull.SendMessage("Reply_RollCombatDiceForSiegeWar", _value, SendMessageOptions.DontRequireReceiver);
        GameGUIManager.Instance.HideFightRoll();
    }

    public void ResultFortressFight(Notice_ReplySiegeWarAsk_Battle _notice, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.ResultFortressFight(_notice, _dele);
    }

    /// <summary>
    /// Unlike SNotice_SEN_FortressChangeOwner, no completion delegate is passed for this owner
    /// change.
    /// </summary>
    public void ChangeBuildOwner(int _id, int _index)
    {
        TileManager.Instance.SetChangeOwnerTile(_id, _index, null);
    }

    #endregion

    #region Boss

    /// <summary>
    /// 보스로 캡틴 이동.
    /// </summary>
    /// <param name="_dele"></param>
    public void MoveCaptainBoss_Me(DeleGenericNoParam _dele)
    {
        // The delegate is passed on so the mode learns when my captain has reached the boss.
        GameGUIManager.Instance.MoveCaptainBoss_Me(_dele);
    }

    /// <summary>
    /// 보스로 캡틴 이동.
    /// </summary>
    /// <param name="_dele"></param>
    public void MoveCaptainBoss_Other(DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.MoveCaptainBoss_You(_dele);
    }

    /// <summary>
    /// 말 등장
    /// </summary>
    /// <param name="_dele"></param>
    public void MoveCaptainEnter_Me(DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.MoveCaptainEnter_Me(_dele);
    }

    public void MoveCaptainEnter_Other(DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.MoveCaptainEnter_You(_dele);
    }

    /// <summary>
    /// 캡틴 배틀 다이스 준비
    /// </summary>
    /// <param name="_notice"></param>
    public void ReadyDiceFightBoss(Notice_RollCombatDiceForBossCombatAsk _notice, DeleGenericNoParam _dele)
    {
        // The page opens with a null close delegate. The ready callback is delivered instead by a
        // SendMessage to the page object, so the page must already be open. If the page has no
        // SetCompleteDeleReadyRollDice handler, the callback is dropped without any error.
        PageManager.Instance.OpenPageParam<Notice_RollCombatDiceForBossCombatAsk>("popup_battle_Boss", _notice, null);
        PageManager.Instance.GetPageGameObject("popup_battle_Boss").SendMessage("SetCompleteDeleReadyRollDice", _dele, SendMessageOptions.DontRequireReceiver);
    }

    public void FightBossRollDice(float _gagebar)
    {
        var _value = (int)(_gagebar * 100f);
        // Boss combat rolls use their own handler name and hide the boss roll control, not the
        // shared fight roll.
        rull.SendMessage("Reply_RollCombatDiceForBossCombat", _value, SendMessageOptions.DontRequireReceiver);
        GameGUIManager.Instance.HideFightBossRoll();
    }

    public void FightBossResultDice_User(long _uid, List<int> _diceList, bool _cri, DeleGenericNoParam _dele)
    {
        // The uid tells the interface which of the two players rolled against the boss.
        GameGUIManager.Instance.RollDiceFightBoss_User(_uid, _diceList, _cri, _dele);
    }

    public void FightBossResultDice_Boss(List<int> _diceList, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.RollDiceFightBoss_Boss(_diceList, _dele);
    }

    public void ResultBossFight(Notice_BossCombat _notice, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.ResultBossFight(_notice, _dele);
    }

    //보스를 죽인 경우.
    public void BossKill(DeleGenericNoParam _dele)
    {
        // Boss health is forced to zero locally before the kill animation, whatever the last
        // server value was.
        bossHealth = 0;
        GameGUIManager.Instance.SetHealthBoss();
        GameGUIManager.Instance.BossKill(_dele);
    }

    //보스몬스터 이야기 보기(마지막 라운드).
    public void BossTalk(DeleGenericNoParam _dele)
    {
        // Passes an empty string as the second argument.
        GameGUIManager.Instance.BossTalk(_dele, string.Empty);
    }
    #endregion

    #region Dice

    public void ReadyDiceMy()
    {
        // My turn: pages are closed, the turn is marked as mine, and the skill window and roll
        // control are shown.
        PageManager.Instance.AllClose();
        GameGUIManager.Instance.SetTurn(true);
        GameGUIManager.Instance.ShowSkillTime();
        GameGUIManager.Instance.ShowRoll();
    }

    public void ReadyDiceOther()
    {
        // The opponent's turn: pages are closed and the roll control is hidden, with no skill
        // window.
        PageManager.Instance.AllClose();
        GameGUIManager.Instance.SetTurn(false);
        GameGUIManager.Instance.HideRoll();
    }

    public void RollDice(float _gagebar)
    {
        // Same percent truncation as the battle rolls. The roll control is hidden before the mode
        // object is told.
        var _value = (int)(_gagebar * 100f);
        GameGUIManager.Instance.HideRoll();

        rull.SendMessage("OnClickRollDiceMy", _value, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 주사위 미리보기 켜기
    /// </summary>
    public void SetDicePreviewMy()
    {
        // The preview starts from my captain's current tile sequence as reported by the interface.
        TileManager.Instance.SetDicePreview_On(GetSeqCaptainMe());
    }

    /// <summary>
    /// 주사위 미리보기 켜기
    /// </summary>
    public void SetDicePreviewOther()
    {
        TileManager.Instance.SetDicePreview_On(GetSeqCaptainOther());
    }

    /// <summary>
    /// 주사위 미리보기 끄기
    /// </summary>
    public void SetDicePreviewOff()
    {
        // Clears the preview whichever captain it was shown for.
        TileManager.Instance.SetDicePreview_Off();
    }

    /// <summary>
    /// 과녁 콤보 표시.
    /// </summary>
    /// <param name="_owner"></param>
    /// <param name="_idx"></param>
    /// <param name="_combo"></param>
    public void Fortress_Combo(long _owner, int _idx, int _combo, int _combostat)
    {
        // The owner, tile index, combo count and combo stat are passed through unchanged.
        TileManager.Instance.SetCombo(_owner, _idx, _combo, _combostat);
    }

    #endregion

    #region Move

    /// <summary>
    /// 바로 타일로 이동(재접속).
    /// </summary>
    /// <param name="_owner"></param>
    /// <param name="_tile"></param>
    public void DirectMoveCaptain(long _owner, int _tile)
    {
        // Moves the captain straight to the tile, with no move animation.
        GameGUIManager.Instance.DirectMoveCaptain(_owner, _tile);
    }

    public void ResultDiceMove_Me(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        // The two dice values and the flag come straight from the server; the interface animates
        // the roll and the move.
        GameGUIManager.Instance.RollDice_Me(_dice1, _dice2, _bTwinkle, _dele);
    }

    public void ResultDiceMove_Other(int _dice1, int _dice2, bool _bTwinkle, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.RollDice_Other(_dice1, _dice2, _bTwinkle, _dele);
    }

    public void DropAnchor(long _uid, int _tseq, DeleGenericNoParam _dele)
    {
        // The anchor is dropped for either player, but only my own captain's title is hidden.
        GameGUIManager.Instance.DropAnchor(_tseq, _dele);
        if (_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.HideCaptainMeTitle();
        }
    }

    public void DisappearAnchor(long _uid)
    {
        // Mirror of DropAnchor: my title comes back only when the anchor belonged to me.
        GameGUIManager.Instance.DisappearAnchor();
        if (_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.ShowCaptainMeTitle();
        }
    }

    public void MoveCaptain_Me(int _tile, CompleteSubNotification _dele)
    {
        // The completion delegate is passed through so the mode learns when the move ends.
        GameGUIManager.Instance.MoveCaptain_Me(_tile, _dele);
    }

    public void MoveCaptain_Other(int _tile, CompleteSubNotification _dele)
    {
        GameGUIManager.Instance.MoveCaptain_You(_tile, _dele);
    }

    #endregion

    #region FreeMove

    public void TileFreeMoveChoice(Notice_WarpAsk _notice, ActiveLandSkillDelegate _dele)
    {
        // Only the player named in the notice picks a destination; the other client returns
        // without showing anything.
        if (_notice.who != MyUserData.instance.srvData.accPrimeIf.uid)
            return;

        PageManager.Instance.OpenPage("Popup_freemove", string.Empty, null);
        // The tiles the server allows are highlighted and linked to the supplied delegate.
        TileManager.Instance.SetSkillLand(_notice.canwarptileidxlist, _dele);
    }

    public void ClickFreeMoveDestTile(int _destTile)
    {
        // The popup is closed and all highlights are cleared before the destination is sent, so no
        // tile stays selectable while the mode handles the choice.
        PageManager.Instance.ClosePage("Popup_freemove");
        TileManager.Instance.SetSkillLandAll(false, null);

        rull.SendMessage("OnClickFreeMoveDestTile", _destTile, SendMessageOptions.DontRequireReceiver);
    }

    public void WarpStart_Me(DeleGenericNoParam _dele)
    {
        // Only my own warp hides my captain title. WarpArrive_Me does not show it again in this
        // class.
        GameGUIManager.Instance.WarpStart_Me(_dele);
        GameGUIManager.Instance.HideCaptainMeTitle();
    }

    public void WarpStart_Other(DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.WarpStart_Other(_dele);
    }

    public void WarpArrive_Me(int _totile, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.WarpArrive_Me(_totile, _dele);
    }

    public void WarpArrive_Other(int _totile, DeleGenericNoParam _dele)
    {
        GameGUIManager.Instance.WarpArrive_Other(_totile, _dele);
    }

    #endregion

    #region Purchase

    /// <summary>
    /// 타일 구매 주사위 준비.
    /// </summary>
    public void ReadyTilePurchase(Notice_FortressBuildAsk _notice)
    {
        // The buy/skip answer comes back through CompleteSelect_TileBuy.
        var _dele = new DeleGenericOneParam<bool>(CompleteSelect_TileBuy);
        PageManager.Instance.OpenPageParamDele<Notice_FortressBuildAsk, bool>("Popup_purchase", _notice, _dele);
    }

    private void CompleteSelect_TileBuy(bool _buy)
    {
        // true means buy and false means skip; the value goes unchanged to the mode's build
        // handler.
        rull.SendMessage("Reply_FortressBuildAsk", _buy, SendMessageOptions.DontRequireReceiver);
    }

    #endregion

    #region Building

    /// <summary>
    /// 타일 건설.
    /// </summary>
    /// <param name="_notice"></param>
    public void SetBuild(Notice_ReplyFortressBuildAsk_Build _notice, DeleGenericNoParam _dele)
    {
        // The builder's gold is set to the server total, and the cost is used for the loss
        // display. The tile is then built with the caller's delegate.
        if (_notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            SetGoldMeDown(_notice.totGold, _notice.cost);
        }
        else
        {
            SetGoldYouDown(_notice.totGold, _notice.cost);
        }

        TileManager.Instance.SetBuildTile(_notice, _dele);
    }

    /// <summary>
    /// 스킬로 타일 건설.
    /// </summary>
    /// <param name="_notice"></param>
    public void SetBuild(SNotice_SEN_FortressBuild _notice, CompleteSubNotification _dele)
    {
        // Skill-driven builds change no gold here.
        TileManager.Instance.SetBuildTile(_notice, _dele);
    }

    #endregion

    /// <summary>
    /// 캡틴 스킬.
    /// </summary>
    /// <param name="_sid"></param>
    public void UsingSkill_Captain(long _sid)
    {
        // Skill requests go out by method name, so each name must match a handler on the mode
        // object exactly.
        rull.SendMessage("Request_UsingSkill_Captain", _sid, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 선박 스킬.
    /// </summary>
    /// <param name="_sid"></param>
    public void UsingSkill_Ship(long _sid)
    {
        rull.SendMessage("Request_UsingSkill_Ship", _sid, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 특정타겟 선박스킬.
    /// </summary>
    /// <param name="_sid"></param>
    public void UsingSkill_ShipTarget(long _sid, int _seq)
    {
        // SendMessage carries a single argument, so the skill id and the target sequence are
        // packed into one ShipTarget.
        ShipTarget _shipTarget = new ShipTarget();
        _shipTarget.sid = _sid;
        _shipTarget.seq = _seq;
        // The handler name is spelled ShipTraget, and the receiving method on the mode object must
        // use the same spelling.
        rull.SendMessage("Request_UsingSkill_ShipTraget", _shipTarget, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 선원 스킬.
    /// </summary>
    /// <param name="_sid"></param>
    public void UsingSkill_Crew(long _sid)
    {
        rull.SendMessage("Request_UsingSkill_Crew", _sid, SendMessageOptions.DontRequireReceiver);
    }

    public void DisplaySkillCrewMe(Notice_UsingSkill _notice, DelegateClose _dele)
    {
        // Only the crew-card category is shown, and other categories are ignored here.
        if ((int)_notice.category == (int)RewardType.Reward_ITM_CrewCard)
        {
            GameGUIManager.Instance.OnUseSkill_Crew(_notice.cidx, _dele);
        }       
    }

    public void DisplaySkillCrewYou(Notice_UsingSkill _notice, DelegateClose _dele)
    {
        if ((int)_notice.category == (int)RewardType.Reward_ITM_CrewCard)
        {
            // The opponent's display also receives the card level from the notice.
            GameGUIManager.Instance.OnUseSkillYou_Crew(_notice.cidx, _notice.clv, _dele);
        }  
    }

    #region SENotice

    // 피격
    public void SNotice_SEN_Captain_HP_Damage(long _who)
    {
    }

    // UP
    /// <summary>
    // 과녁 빌드 종합 속성 UP 되었을 때(다중 속성)
    public void SNotice_SEN_FortressStUP(long _uid, int _seq, int _st)
    {
        // The owner uid, tile sequence and combined stat value go straight to TileManager.
        TileManager.Instance.SetAttibuteUp(_uid, _seq, _st);
    }

    // Down
    /// <summary>
    // 과녁 빌드 종합 속성이 Down 되었을 때 다중 속성)
    public void SNotice_SEN_FortressStDN(long _uid, int _seq, int _st)
    {
        TileManager.Instance.SetAttibuteDown(_uid, _seq, _st);
    }

    /// <summary>
    /// 해당 시전자의 과녁 빌드의 레벨이 다운되었을 때 (다중 속성) - PageManeger_차원함대_과녁분실
    /// </summary>
    /// <param name="_uid">시전자</param>
    /// <param name="_seq">적용 받은 Tile ID</param>
    /// <param name="_level">결과레벨</param>
    public void SNotice_SEN_FortressLvDN(long _uid, int _seq, int _level, CompleteSubNotification _dele)
    {
        // The tile manager animates the drop to the resulting level, not by a delta, and reports
        // back through the delegate.
        TileManager.Instance.LevelDownBuild(_uid, _seq, _level, _dele);
    }

    /// <summary>
    /// 해당 시전자의 과녁 빌드의 레벨이 업되었을 때 (다중 속성)
    /// </summary>
    /// <param name="_uid"></param>
    /// <param name="_seq"></param>
    /// <param name="_level"></param>
    public void SNotice_SEN_FortressLvUP(long _uid, int _seq, int _level, CompleteSubNotification _dele)
    {
        // Same as the level-down path, but raising to the given resulting level.
        TileManager.Instance.LevelUpBuild(_uid, _seq, _level, _dele);
    }

    /// <summary>
    /// 과녁 빌드 소유주가 변경 되었을 때(다중 속성)
    /// </summary>
    /// <param name="_uid"></param>
    /// <param name="_seq"></param>
    public void SNotice_SEN_FortressChangeOwner(long _uid, int _seq, CompleteSubNotification _dele)
    {
        // The new owner's uid and the tile sequence go to TileManager with the completion
        // delegate.
        TileManager.Instance.SetChangeOwnerTile(_uid, _seq, _dele);
    }

    /// <summary>
    /// (이펙트) 연출 - 타일 업그레이드 시작
    /// </summary>
    public void ChangeTileLevelStart(int _tidx)
    {
        foreach (var _effect in dicEffect)
        {
            // The tile index is sent to every owned effect object; objects without a
            // SEND_Tile_Level_Change_Start handler ignore it.
            _effect.Value.SendMessage("SEND_Tile_Level_Change_Start", _tidx, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void ChangeTileLevelEnd(int _tidx)
    {
        foreach (var _effect in dicEffect)
        {
            // Same broadcast as ChangeTileLevelStart, marking the end of the upgrade.
            _effect.Value.SendMessage("SEND_Tile_Level_Change_End", _tidx, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// 상어 덫(트랩1005) 설치 알림
    /// </summary>
    /// <param name="_caster">시전자 </param>
    /// <param name="_tileidx">적용받은 tile ID</param>
    /// <param name="_efidx">이펙트 UID</param>
    /// <param name="_icon">이펙트에 사용되는 아이콘</param>
    public void SNotice_SEN_Trap_Shark(long _efseqid, long _caster, int _tileidx,int _efidx, string _icon)
    {
        // The trap object is registered under its efseqid. A repeated id makes Dictionary.Add
        // throw before the sound plays.
        var _trap = GameGUIManager.Instance.AttachTrap(_caster, _tileidx, _efidx, _icon);
        dicEffect.Add(_efseqid, _trap);
        SoundManager.Instance.PlayEffect_ID("EF_1015", false);
    }

    /// <summary>
    /// 트랩4004, 트랩4005 : 건설, 매각 방지(턴,라운드)
    /// </summary>
    public void SNotice_SEN_Trap_SharkAndBuff(SNotice_SEN_Trap_SharkAndBuff _notice, CompleteSubNotification _dele)
    {
        var _trap = GameGUIManager.Instance.AttachTrap(_notice, _dele);
        // The interface builds this trap from the whole notice, and the notice's own efseqid
        // becomes the key.
        dicEffect.Add(_notice.efseqid, _trap);
        SoundManager.Instance.PlayEffect_ID("EF_1015", false);
        _dele();
    }

    /// <summary>
    /// 트랩5009 : 캡틴 끌어당김(50/-10)
    /// </summary>
    public void SNotice_SEN_Trap_SharkAndMagnet(long _efseqid, long _caster, int _tileidx, int _efidx, string _icon)
    {
        Debug.Log("SNotice_SEN_Trap_SharkAndMagnet");
        // Built from the same caster, tile, effect and icon values as the shark trap, and
        // registered the same way.
        var _trap = GameGUIManager.Instance.AttachTrap(_caster, _tileidx, _efidx, _icon);
        dicEffect.Add(_efseqid, _trap);
        SoundManager.Instance.PlayEffect_ID("EF_1015", false);
    }

    /// <summary>
    /// 과녁4009 : 자석5009 종료
    /// </summary>
    public void SNotice_SEN_Finish_Magnet(SNotice_SEN_Finish_Magnet _notice, CompleteSubNotification _dele)
    {

    }

    /// <summary>
    /// 과녁4020, 과녁6001 : 철거 방지(유지비/철거,빌드)
    /// </summary>
    public void SNotice_SEN_Trap_BuildAndStolen(SNotice_SEN_Trap_BuildAndStolen _notice, DeleGenericNoParam _dele)
    {
        // The effect built from the notice is registered under the notice's efseqid, like the
        // traps.
        var _effect = GameGUIManager.Instance.AttachEffect(_notice, _dele);
        dicEffect.Add(_notice.efseqid, _effect);
        SoundManager.Instance.PlayEffect_ID("EF_1015", false);
    }

    /// <summary>
    /// (이펙트)장비 적용 : 스킬종료일 떄 SNotice_SEN_Remove 이펙트가 제거된다.
    /// </summary>
    /// <param name="_caster">시전자</param>
    /// <param name="_t_idx">적용 받은 대상 seq(말 seq, tile seq)</param>
    /// <param name="_efidx">이펙트 UID</param>
    /// <param name="_curturn">발동 횟수</param>
    /// <param name="_maxturn">최대 발동 횟수</param>
    public void SNotice_SEN_Add(SkillEffect_TargetType _type, long _caster, long _t_idx, int _efidx, int _curturn, int _maxturn, eDestroyedWise _wise, long _efseqid, string _icon, EffectSkillType _sType)
    {
        // General attach: the interface builds the effect for a captain or tile target, and it is
        // registered for later Finish, TurnInfo and Remove notices.
        var _effect = GameGUIManager.Instance.AttachEffect(_type, _caster, _t_idx, _efidx, _curturn, _maxturn, _wise, _efseqid, _icon, _sType);
        dicEffect.Add(_efseqid, _effect);
    }

    /// <summary>
    /// 면역 : 2N50004
    /// 피끔 부스터 : 2N50008, 2N50009
    /// 피끔 스킬 : 2N50011
    /// 피끔 턴버프 : 2N50012, 2N50013
    /// 피끔 장비 : 2N50014, 2N50015, 2N50016
    /// 피끔 스킬 발동 : 2N50018
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Immune(SNotice_SEN_Immune _notice, CompleteSubNotification _dele)
    {
        // Immunity goes through the same combat-buff path as the captain combat buffs.
        SetCombatBuff(_notice.caster, _notice.efidx, _notice.efseqid, _dele);
    }

    /// <summary>
    /// (이펙트)장비 효과 종료 : 스킬 종료일 때 SNotice_SEN_Remove 이펙트가 제거된다.
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Finish(SNotice_SEN_Finish _notice, CompleteSubNotification _dele)
    {
        // An efseqid that is not in the dictionary only logs an error.
        if (!dicEffect.ContainsKey(_notice.efseqid))
        {
            Debug.LogError("null이면 안된다.");
        }
        else
        {
            // Finish receives the delegate, so the effect object reports when it is done.
            var _effect = dicEffect[_notice.efseqid].GetComponent<AttachEffect>();
            _effect.Finish(_dele);
        }
    }

    /// <summary>
    /// (이펙트)방어 시 주사위 감소 효과 적용.
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Defend_StatDN(SNotice_SEN_Defend_StatDN _notice, CompleteSubNotification _dele)
    {
        if (!dicEffect.ContainsKey(_notice.efseqid))
        {
            Debug.LogError("null이면 안된다.");
        }
        else
        {
            var _effect = dicEffect[_notice.efseqid].GetComponent<AttachEffect>();
            // Activate plays the effect's defence trigger and receives the completion delegate.
            _effect.Activate(_dele);
        }
    }

    /// <summary>
    /// (이펙트)거부권 선택.
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_PopUpCannon(SNotice_SEN_PopUpCannon _notice, DelegateClose _dele)
    {
        // The cannon choice reuses the tile battle page with this notice as its parameter.
        PageManager.Instance.OpenPageParam<SNotice_SEN_PopUpCannon>("popup_battle_Tile", _notice, _dele);
    }

    /// <summary>
    /// 적용받은 타일요새(fort)에서 과녁빌드(c_tile)의 레벨이 높아 다른 타일 요새(targetfort)로 이동되었을 때.
    /// </summary>
    public void SNotice_SEN_TakeDamageBYKickMyHighLvFortress(SNotice_SEN_TakeDamageBYKickMyHighLvFortress _notice, DeleGenericNoParam _dele)
    {
        // The heavy hit is used when damage is above half of dice_max. With dice_max 12, integer
        // division gives 6, so 7 damage picks FX_horse_hit_02 and 6 picks FX_horse_hit_01.
        if (_notice.post_hp > 0)
        {
            if (_notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                Instance.SetHealthMeDown(_notice.post_hp, _notice.fort_dmg);
                var _effectName = "FX_horse_hit_01";
                if (_notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
                {
                    _effectName = "FX_horse_hit_02";
                }
                // The hit plays only for nonzero damage. The last flag is true once health has
                // reached zero, which cannot happen inside this positive-health branch.
                Instance.CaptainHit_Me(_effectName, _dele, _notice.fort_dmg != 0, _notice.post_hp <= 0);
            }
            else
            {
                Instance.SetHealthYouDown(_notice.post_hp, _notice.fort_dmg);
                var _effectName = "FX_horse_hit_01";
                if (_notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
                {
                    _effectName = "FX_horse_hit_02";
                }
                Instance.CaptainHit_You(_effectName, _dele, _notice.fort_dmg != 0, _notice.post_hp <= 0);
            }
        }
        else
        {
            if (_notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                Instance.SetHealthMeDown(_notice.post_hp, _notice.fort_dmg);
                var _effectName = "FX_horse_hit_01";
                if (_notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
                {
                    _effectName = "FX_horse_hit_02";
                }
                // Here post_hp is at most zero, so the last flag is always true.
                Instance.CaptainHit_Me(_effectName, _dele, _notice.fort_dmg != 0, _notice.post_hp <= 0);
                
            }
            else
            {
                Instance.SetHealthYouDown(_notice.post_hp, _notice.fort_dmg);
                var _effectName = "FX_horse_hit_01";
                if (_notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
                {
                    _effectName = "FX_horse_hit_02";
                }
                Instance.CaptainHit_You(_effectName, _dele, _notice.fort_dmg != 0, _notice.post_hp <= 0);
            }
        }
    }

    /// <summary>
    /// 모든 이펙트를 제거한다.
    /// </summary>
    public void RemoveAllEffect()
    {
        // Unity defers Destroy to the end of the frame. The dictionary is cleared at once, so the
        // same ids can be added again straight away.
        foreach (var _effct in dicEffect)
        {
            Destroy(_effct.Value);
        }
        dicEffect.Clear();
    }

    /// <summary>
    /// (이펙트) 제거
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Remove(SNotice_SEN_Remove _notice, CompleteSubNotification _dele)
    {
        // The removal sound plays even when the id is unknown.
        SoundManager.Instance.PlayEffect_ID("EF_40", false);

        // An unknown id still calls the delegate, so the chain of notices continues.
        if (!dicEffect.ContainsKey(_notice.efseqid))
        {
            _dele();
            return;
        }

        // The object is destroyed and its key removed before the delegate runs.
        Destroy(dicEffect[_notice.efseqid]);
        dicEffect.Remove(_notice.efseqid);

        _dele();
    }

    /// <summary>
    // 이펙트 진행 턴 적용
    /// </summary>
    /// <param name="_efseqid"></param>
    /// <param name="_curturn"></param>
    /// <param name="_maxturn"></param>
    public void SNotice_SEN_EquipTurnInfo(long _efseqid, int _curturn, int _maxturn)
    {
        // Unknown ids, and objects without an AttachEffect component, are ignored without any
        // message.
        if (dicEffect.ContainsKey(_efseqid))
        {
            var _effect = dicEffect[_efseqid].GetComponent<AttachEffect>();
            if (_effect != null)
            {
                _effect.TurnChange(_curturn, _maxturn);
            }
        }
    }

    /// <summary>
    /// (이펙트)
    /// </summary>
    /// <param name="_notice">해제 대상 이펙트 목록(targets)</param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Remove_EquipSkill(SNotice_SEN_Remove_EquipSkill _notice, CompleteSubNotification _dele)
    {
        SoundManager.Instance.PlayEffect_ID("EF_40", false);

        // An empty target list completes at once.
        if (_notice.targets.Count < 1)
        {
            _dele();
            return;
        }

        // The counter and delegate are shared state. Each finish animation calls
        // CompleteRemove_Active_Common, and the delegate fires when the count reaches zero. A
        // second call before the first has finished overwrites both.
        count_Remove_EquipSkill = _notice.targets.Count;
        Complete_Remove_EquipSkill = _dele;

        // The effect definition must exist and every target id must be in dicEffect, otherwise
        // these lines throw. The target objects are not destroyed here; only a finish animation is
        // played on each.
        var _effectRule = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == _notice.efidx);
        foreach (var _efseqid in _notice.targets)
        {
            // 해제 이펙트 출력
            Util.ShowSkillEffect(_effectRule.eft_script_finish, dicEffect[_efseqid].transform, 55, CompleteRemove_Active_Common, true);
        }
    }

    private void CompleteRemove_Active_Common()
    {
        // With three targets the count goes 3, 2, 1, 0. Only the last call runs the stored
        // delegate, which is then set to null, so any further callbacks do nothing.
        --count_Remove_EquipSkill;

        if (Complete_Remove_EquipSkill != null && count_Remove_EquipSkill < 1)
        {
            Complete_Remove_EquipSkill();
            Complete_Remove_EquipSkill = null;
        }
    }

    /// <summary>
    /// 광산 스킬(2N60001, 2N60002) : 빌드 강탈 (이펙트가 종료되느 시점까지 빌드를 안보인다.)
    /// </summary>
    /// <param name="_notice"></param>
    public void SNotice_SEN_FortressDemolish(SNotice_SEN_FortressDemolish _notice, CompleteSubNotification _dele)
    {
        // The demolished fort and the completion delegate go straight to TileManager.
        TileManager.Instance.DestroyBuild(_notice.fort, _dele);
    }

    /// <summary>
    /// 캡틴스킬, 배틀 승리 한번 공격 추가 ON/OFF. 이펙트
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk(SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk _notice, CompleteSubNotification _dele)
    {
        // Routed through SetCombatBuff, which decides between the battle popups and the board
        // effect.
        SetCombatBuff(_notice.caster, _notice.efidx, _notice.efseqid, _dele);
    }

    /// <summary>
    /// 캡틴스킬, 적의 주사위 공격력 수치(n개) 차감. 이펙트
    /// 캡틴 스킬, X 횟수 내 피해 턴 미감소(피격시 감소) 발동. 이펙트
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Captain_CombatBuff_ReduceDMG(SNotice_SEN_Captain_CombatBuff_ReduceDMG _notice, CompleteSubNotification _dele)
    {
        SetCombatBuff(_notice.caster, _notice.efidx, _notice.efseqid, _dele);
    }

    /// <summary>
    /// 캡틴 스킬, X라운드 동안 적 캡틴 X% 추가 데미지(유무)|발동. 이펙트
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG(SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG _notice, CompleteSubNotification _dele)
    {
        SetCombatBuff(_notice.caster, _notice.efidx, _notice.efseqid, _dele);
    }
    
    /// <summary>
    /// (이펙트) 적과 싸우기전 2데미지 스킬.
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Cantain_HP_Damage_DOT(SNotice_SEN_Cantain_HP_Damage_DOT _notice, DeleGenericNoParam _dele)
    {
        // The hit effect name comes from the effect definition, which must exist for this efidx.
        var _effectRule = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == _notice.efidx);

        if (_notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            Instance.SetHealthMeDown(_notice.post_hp, _notice.dotdmg);
            // The hit plays only for nonzero damage; the last flag is true when health has reached
            // zero.
            Instance.CaptainHit_Me(_effectRule.eft_script_finish, _dele, _notice.dotdmg != 0, _notice.post_hp <= 0);
        }
        else
        {
            Instance.SetHealthYouDown(_notice.post_hp, _notice.dotdmg);
            Instance.CaptainHit_You(_effectRule.eft_script_finish, _dele, _notice.dotdmg != 0, _notice.post_hp <= 0);
        }
    }

    /// <summary>
    /// Routes a combat buff to whichever battle popup is open, checking the regular battle page
    /// first and then the boss page. With neither active, the buff's board effect is finished
    /// instead, and the delegate is called directly if that object has no AttachEffect. On that
    /// path the efseqid must be in dicEffect, or the lookup throws.
    /// </summary>
    private void SetCombatBuff(long _caster, int _efidx, long _efseqid, CompleteSubNotification _dele)
    {
        // 전투 중인지 확인.
        if (null != PageManager.Instance.GetPageGameObject_EmptyNull("popup_battle") && PageManager.Instance.GetPageGameObject("popup_battle").activeInHierarchy)
        {
            // The popup controller shows the buff for the caster and receives the completion
            // delegate.
            PageManager.Instance.GetPageGameObject("popup_battle").GetComponent<PageController_Ingame_Battle>().SetBuff(_caster, _efidx, _dele);
        }
        else if (null != PageManager.Instance.GetPageGameObject_EmptyNull("popup_battle_Boss") && PageManager.Instance.GetPageGameObject("popup_battle_Boss").activeInHierarchy)
        {
            PageManager.Instance.GetPageGameObject("popup_battle_Boss").GetComponent<PageController_Ingame_Battle_Boss>().SetBuff(_caster, _efidx, _dele);
        } 
        else
        {
            // 전투를 끝냄.
            var _effect = dicEffect[_efseqid].GetComponent<AttachEffect>();
            // The delegate is called on this path as well, so the notice chain never stalls on a
            // missing component.
            if (_effect != null)
            {
                _effect.Finish(_dele);
            }
            else
            {
                _dele();
            }
        }
    }

    /// <summary>
    /// 황천.
    /// </summary>
    /// <param name="_notice"></param>
    /// <param name="_dele"></param>
    public void SNotice_SEN_Direction_Blizzard(SNotice_SEN_Direction_Blizzard _notice, DeleGenericNoParam _dele)
    {
        var _effectRule = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find(p => p.efidx == _notice.efidx);

        //팝업을 띄우고 연출.
        PageManager.Instance.OpenPage("Ingame_Skill_Legend", string.Empty, null);
        // The page must be opened before its object is fetched for the controller.
        var _controller = PageManager.Instance.GetPageGameObject("Ingame_Skill_Legend").GetComponent<PageController_Ingame_Skill_Legend>();
        // The prepare-stage effect name from the definition is played, and the delegate goes to
        // the controller.
        _controller.PlayLegendSkill(_effectRule.eft_script_finish_prepare, _dele);
    }

    public void SNotice_TakeDamageByPass(SNotice_TakeDamageByPass _notice, DeleGenericNoParam _dele)
    {
        // The sound plays for either player before the pass count is updated.
        SoundManager.Instance.PlayEffect_ID("EF_16", false);

        if (_notice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            // The pass count, resulting health and damage all go to the interface; the cached
            // myHealth is not changed here.
            GameGUIManager.Instance.SetPassCount_Me(_notice.passcnt, _notice.post_hp, _notice.dmg, _dele);
        }
        else
        {
            GameGUIManager.Instance.SetPassCount_Other(_notice.passcnt, _notice.post_hp, _notice.dmg, _dele);
        }
    }

    public void SNotice_Tutorial_PopUp(SNotice_Tutorial_PopUp _notice, DelegateClose _dele)
    {
        PageManager.Instance.OpenPageParam<SNotice_Tutorial_PopUp>("Popup_Tutorial", _notice, _dele);
    }

    public void SNotice_Round_Alarm(SNotice_Round_Alarm _notice, DeleGenericNoParam _dele)
    {
        // On the last round the final banner is shown. Otherwise the count includes the current
        // round: maxround 10 and curround 8 give 3.
        if (_notice.maxround == _notice.curround)
        {
            GameGUIManager.Instance.ShowFinalRound(_dele);
        }
        else
        {
            GameGUIManager.Instance.ShowHalfRound((_notice.maxround - _notice.curround + 1), _dele);
        }
    }

    public void AllDestroyBuild(long _uid, DeleGenericNoParam _dele)
    {
        // Removes every building owned by the given uid, then calls the delegate.
        TileManager.Instance.AllDestroyBuild(_uid, _dele);
    }

    #endregion

    #region EndGame

    public void EndGame(Notice_EndGame _notice, DelegateClose _dele)
    {
        // Game UI is hidden and all pages are closed first, so the notice popup is the only page
        // left open.
        GameGUIManager.Instance.HideUI();
        GameGUIManager.Instance.HideRoll();
        PageManager.Instance.AllClose();

        PageManager.Instance.OpenPageParam<Notice_EndGame>("Popup_GameOver_Notice", _notice, _dele);
    }

    public void GameResult(Notice_GameResult _notice)
    {
        // The result page opens with no close delegate.
        PageManager.Instance.OpenPageParam<Notice_GameResult>("Popup_GameOver", _notice, null);
    }

    public void CloseGameResult()
    {
        // The game socket is disconnected before the lobby loads.
        WebSocketGameManager.instance.Disconnect();
        GameManager.instance.LoadLobbyFromIngame();
    }

    #endregion

    #region 기타

    public void SetEmotion_Me(Emotion _emotion)
    {
        GameGUIManager.Instance.SetEmotion_Me(_emotion);
    }

    public void SetEmotion_Other(Emotion _emotion)
    {
        GameGUIManager.Instance.SetEmotion_Other(_emotion);
    }

    public void SetCoolTurn(long _uid, int _cidx, int _cur, int _max, CompleteSubNotification _dele)
    {
        // Cooldown changes are shown only for my own cards. The delegate is called either way, so
        // the notice chain moves on.
        if (_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            GameGUIManager.Instance.SetCoolTurn(_cidx, _cur, _max);
        }
        _dele();
    }

    public void SetCoolTurnMax(long _uid, int _cidx, CompleteSubNotification _dele)
    {
        if (_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            // Same ownership rule as SetCoolTurn, setting the card straight to its max charge.
            GameGUIManager.Instance.SetCoolTurnMax(_cidx);
        }
        _dele();
    }

    public void SetCoolTurnInit(long _uid, int _cidx, CompleteSubNotification _dele)
    {
        if (_uid == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            // Same ownership rule, resetting the card's cooldown to its starting state.
            GameGUIManager.Instance.SetCoolTurnInit(_cidx);
        }
        _dele();
    }

    #endregion

    // 치팅...
    public void SetCheatLeft(int _value)
    {
        // Sends a chosen value for the first die to the mode object; SetCheatRight does the same
        // for the second die.
        rull.SendMessage("SetCheatDice1", _value, SendMessageOptions.DontRequireReceiver);
    }

    public void SetCheatRight(int _value)
    {
        rull.SendMessage("SetCheatDice2", _value, SendMessageOptions.DontRequireReceiver);
    }

    // 업데이트
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
        }
    }
}

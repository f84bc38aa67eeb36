/*
 * Plays game-room sub-notifications from the server, plus ones the client makes itself, one queued
 * entry at a time so their effects appear in order. The SubNotification overloads flatten each
 * batch into a queue of descriptors, adding a wait barrier after each group and a finish entry
 * that carries the caller's callback. FixedUpdate takes at most one entry per fixed step while the
 * wait flag is clear, and either fires the finish callback or dispatches the entry through
 * ProcessSubNotification to a handler. Each handler starts its work through a spawned SActor or
 * InGameManager and passes CompleteNoti as the callback. sub_noti_count counts dispatched work
 * that has not finished yet, and a wait barrier keeps the queue halted until that count reaches
 * zero.
 */
using DLL_Common.Protocol.GameRoom;
using DLL_Common.Protocol.GameRoom.SkillEffectNotifications;
using DLL_Common.Protocol.GameRoom.Tutorial;
using DLL_DataTables.InGames;
using System;
using System.Collections.Generic;
using UnityEngine;

// 클라이언트에서 처리하는 Sub notification 내부에서 각자 처리.
public class GameNotificationManager : MonoBehaviour
{
    /// <summary>
    /// Queue entry that extends the protocol descriptor with client-side control data. Server
    /// entries are copied into it field by field, so the original descriptors are never queued
    /// themselves.
    /// </summary>
    private class ClientSubNotificationDesc : SubNotificationDesc
    {
        /// <summary>
        /// Only finish entries set this; every other entry carries null, so the caller's callback
        /// runs once, after all of its batch's earlier entries have been dequeued.
        /// </summary>
        public CompleteNotification completeDele;
        /// <summary>
        /// True only on wait-barrier entries when they are enqueued. ClearWait resets it on queued
        /// entries, and that makes an older barrier pass without halting.
        /// </summary>
        public bool wait;
    }

    // 클라전용 노티 타입
    private const GameRoomProtocolType CLIENT_NOTI_CAPTAIN_MOVE = (GameRoomProtocolType)0;
    /// <summary>
    /// Client-only types that are matched in the same switch as the server protocol types. They
    /// must stay distinct from every GameRoomProtocolType case used there, because C# rejects
    /// duplicate constant case labels.
    /// </summary>
    private const GameRoomProtocolType CLIENT_NOTI_FORTRESS_COMBO = (GameRoomProtocolType)(-1);
    private const GameRoomProtocolType CLIENT_NOTI_WAIT = (GameRoomProtocolType)(-2);
    private const GameRoomProtocolType CLIENT_NOTI_FINISH = (GameRoomProtocolType)(-3);

    /// <summary>
    /// Cached singleton, filled lazily by Instance.
    /// </summary>
    private static GameNotificationManager _instance;

    /// <summary>
    /// Single FIFO shared by all SubNotification overloads. Entries from separate calls are
    /// appended behind whatever is still pending, so batches play strictly in arrival order.
    /// </summary>
    private Queue<ClientSubNotificationDesc> qNotification = new Queue<ClientSubNotificationDesc>();

    /// <summary>
    /// Number of dispatched notifications whose completion callback has not come back yet. A wait
    /// barrier also counts itself briefly before it completes. ProcessSubNotification increments
    /// it, CompleteNoti decrements it, and a finish entry resets it to zero.
    /// </summary>
    public int sub_noti_count = 0;

    /// <summary>
    /// Global halt flag checked by FixedUpdate. Only a wait barrier sets it true; CompleteNoti
    /// clears it once the outstanding count drops below one, and ClearWait clears it when a new
    /// batch arrives.
    /// </summary>
    public bool wait = false;

    /// <summary>
    /// Copy of the queue length, refreshed on every dequeue and after the group and move overloads
    /// enqueue their entries.
    /// </summary>
    public int q_count = 0;

    /// <summary>
    /// Returns the scene's existing component if one is found, and otherwise creates a new
    /// GameObject with this component, so a caller always gets a usable instance.
    /// </summary>
    public static GameNotificationManager Instance
    {
        get
        {
            // Unity's overloaded bool check also treats a destroyed component as missing, so a
            // stale reference triggers a fresh lookup.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(GameNotificationManager)) as GameNotificationManager;

                // No component was found in the scene, so a container object is built to host a
                // new one.
                if (!_instance)
                {
                    GameObject _container = new GameObject();
                    _container.name = "GameNotificationManager";
                    _instance = _container.AddComponent(typeof(GameNotificationManager)) as GameNotificationManager;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Starts each instance with an empty queue and a zero count mirror.
    /// </summary>
    private void Awake()
    {
        qNotification.Clear();
        q_count = 0;
    }

    /// <summary>
    /// Dispatches one dequeued entry to its handler by type. Every path must end with CompleteNoti,
    /// either called directly or passed as a callback, or the counter never falls back and a later
    /// wait barrier halts the queue indefinitely.
    /// </summary>
    private void ProcessSubNotification(GameRoomProtocolType _type, string _json, bool _wait)
    {
        // Counted before dispatch, so a handler that completes synchronously still leaves the
        // count balanced.
        sub_noti_count++;

        switch (_type)
        {
            // 직접 갯수를 세는 규칙에 해당되지 않는 노티
            // 랜덤이벤트를 위해
            // 잠시 기다리라는 노티입니다.
            case CLIENT_NOTI_WAIT:
                // The barrier raises the flag from its own wait value and then counts itself
                // complete. Example: A and B are dispatched (count 2), then the barrier arrives
                // (count 3), sets wait true and drops the count to 2. A finishes (1), then B
                // finishes (0), which clears wait so the next fixed step continues.
                Handle_Wait_Notice(ref _json, _wait);

                // 다른 noti과 다르게 instance를 만들지 않고 처리합니다.
                CompleteNoti();
                break;

            // Combo entries are JSON-serialized FortressComboInfo objects built by the two combo
            // overloads.
            case CLIENT_NOTI_FORTRESS_COMBO:
                Handle_Fortress_Combo(ref _json);
                break;

            // 캡틴이 움직입니다.
            case CLIENT_NOTI_CAPTAIN_MOVE:
                // Entries of this type come from the move overload, which serializes a
                // Snotice_Client_Captin_Move. Its pID must equal this constant to reach this case.
                Handle_Captain_Move(ref _json);
                break;

            //스킬쿨타임
            case GameRoomProtocolType.SNotice_CoolTurn:
                Handle_SNotice_CoolTurn(ref _json);
                break;

            // - [SNotice_SEN_Ship_CoolTurn_Max] 대상자의 스킬이 최대 쿨타임이 되는 호출
            case GameRoomProtocolType.SNotice_SEN_Ship_CoolTurn_MAX:
                Handle_SNotice_SEN_Ship_CoolTurn_MAX(ref _json);
                break;
            //쿨타임 초기화.
            case GameRoomProtocolType.SNotice_SEN_Ship_CoolTurn_Init:
                Handle_SNotice_SEN_Ship_CoolTurn_Init(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage:
                Handle_SNotice_SEN_Captain_HP_Damage(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Captain_HP_Healing:
                Handle_SNotice_SEN_Captain_HP_Healing(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Gold_Plus:
                Handle_SNotice_SEN_Gold_Plus(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Gold_Minus:
                Handle_SNotice_SEN_Gold_Minus(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Gold_Stolen:
                Handle_SNotice_SEN_Gold_Stolen(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_FortressBuild:
                Handle_SNotice_SEN_FortressBuild(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_FortressStUP:
                Handle_SNotice_SEN_FortressStUP(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_FortressStDN:
                Handle_SNotice_SEN_FortressStDN(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_FortressLvDN:
                Handle_SNotice_SEN_FortressLvDN(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_FortressLvUP:
                Handle_SNotice_SEN_FortressLvUP(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_FortressChangeOwner:
                Handle_SNotice_SEN_FortressChangeOwner(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Trap_Shark:
                Handle_SNotice_SEN_Trap_Shark(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Trap_SharkAndGoldBurn:
                Handle_SNotice_SEN_Trap_SharkAndGoldBurn(ref _json);
                break;

            // 캡틴, 트랩에 걸림, 체력 감소
            case GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage_BY_TRAP:
                Handle_SNotice_SEN_Captain_HP_Damage_BY_TRAP(ref _json);
                break;

            // 캡틴, 트랩에 걸림, 체력 감소, 골드 감소
            case GameRoomProtocolType.SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP:
                Handle_SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Finish_Magnet:
                Handle_SNotice_SEN_Finish_Magnet(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Trap_SharkAndBuff:
                Handle_SNotice_SEN_Trap_SharkAndBuff(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Trap_SharkAndMagnet:
                Handle_SNotice_SEN_Trap_SharkAndMagnet(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Trap_BuildAndStolen:
                Handle_SNotice_SEN_Trap_BuildAndStolen(ref _json);
                break;

            // 면제
            case GameRoomProtocolType.SNotice_SEN_Immune:
                Handle_SNotice_SEN_Immune(ref _json);
                break;

            // 캡틴, 받는 피해 감소
            case GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_ReduceDMG:
                Handle_SNotice_SEN_Captain_CombatBuff_ReduceDMG(ref _json);
                break;

            // 캡틴, 받는 피해 증가, 확정 승
            case GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk:
                Handle_SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk(ref _json);
                break;

            // 캡틴, 받는 피해 증가, 확정 승
            case GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG:
                Handle_SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Cantain_HP_Damage_DOT:
                Handle_SNotice_SEN_Cantain_HP_Damage_DOT(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Add:
                Handle_SNotice_SEN_Add(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Finish:
                Handle_SNotice_SEN_Finish(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_Remove:
                Handle_SNotice_SEN_Remove(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_EquipTurnInfo:
                Handle_SNotice_SEN_EquipTurnInfo(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Remove_EquipSkill:
                Handle_SNotice_SEN_Remove_EquipSkill(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Defend_StatDN:
                Handle_SNotice_SEN_Defend_StatDN(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Kick_MyHighLvFortress:
                Handle_SNotice_SEN_Kick_MyHighLvFortress(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_PopUpCannon:
                Handle_SNotice_SEN_PopUpCannon(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_TakeDamageBYKickMyHighLvFortress:
                Handle_SNotice_SEN_TakeDamageBYKickMyHighLvFortress(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_SetHP_E_Lightning:
                Handle_SNotice_SEN_SetHP_E_Lightning(ref _json);
                break;

            case GameRoomProtocolType.SNotice_SEN_FortressDemolish:
                Handle_SNotice_SEN_FortressDemolish(ref _json);
                break;
            case GameRoomProtocolType.SNotice_SEN_Direction_Blizzard:
                Handle_SNotice_SEN_Direction_Blizzard(ref _json);
                break;

            case GameRoomProtocolType.SNotice_TakeDamageByPass:
                Handle_SNotice_TakeDamageByPass(ref _json);
                break;

            case GameRoomProtocolType.SNotice_Tutorial_PopUp:
                Handle_SNotice_Tutorial_PopUp(ref _json);
                break;

            case GameRoomProtocolType.SNotice_Round_Alarm:
                Handle_SNotice_Round_Alarm(ref _json);
                break;

            // Unknown types are logged and then completed right away, so the increment made above
            // is balanced and the queue keeps moving.
            default:
                Util.Log("정의되지 않은 noti입니다. : " + _type.ToString(), LogOption.Error);
                CompleteNoti();
                break;
        }
    }

    // 같은 노티 타입을 한꺼번에 처리합니다.
    //  - SNotice_Fortress_Combo
    public void SubNotification(Dictionary<long, List<FortressComboInfo>> dicFortComboUpdate, CompleteNotification _completeDele)
    {
        // Flattens every owner's combo list into one run of entries. No wait barriers are
        // inserted, so consecutive combos can start on successive fixed steps without waiting for
        // each other.
        foreach(var kvp in dicFortComboUpdate)
        {
            foreach(var comboInfo in kvp.Value)
            {
                ClientSubNotificationDesc Noti = new ClientSubNotificationDesc();

                // 클라전용 노티
                Noti.t_idx = CLIENT_NOTI_FORTRESS_COMBO;
                Noti.jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(comboInfo);
                Noti.completeDele = null;
                Noti.wait = false;

                qNotification.Enqueue(Noti);
            }
        }

        // Because this batch has no barrier, the finish callback fires when this entry is
        // dequeued, even if combo actors started just before it have not reported completion yet.
        ClientSubNotificationDesc _finish_Noti = new ClientSubNotificationDesc();

        // 모두 처리했다는 클라전용 노티
        _finish_Noti.t_idx = CLIENT_NOTI_FINISH;
        _finish_Noti.jsondata = string.Empty;
        _finish_Noti.completeDele = _completeDele;
        _finish_Noti.wait = false;

        qNotification.Enqueue(_finish_Noti);
    }

    /// <summary>
    /// Same as the dictionary overload but for a single list. It also skips ClearWait, so a barrier
    /// already pending in the queue still halts as usual.
    /// </summary>
    public void SubNotification(List<FortressComboInfo> lsFortComboUpdate, CompleteNotification _completeDele)
    {
        foreach (var comboInfo in lsFortComboUpdate)
        {
            ClientSubNotificationDesc Noti = new ClientSubNotificationDesc();

            // 클라전용 노티
            Noti.t_idx = CLIENT_NOTI_FORTRESS_COMBO;
            Noti.jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(comboInfo);
            Noti.completeDele = null;
            Noti.wait = false;

            qNotification.Enqueue(Noti);
        }

        ClientSubNotificationDesc _finish_Noti = new ClientSubNotificationDesc();

        // 모두 처리했다는 클라전용 노티
        _finish_Noti.t_idx = CLIENT_NOTI_FINISH;
        _finish_Noti.jsondata = string.Empty;
        _finish_Noti.completeDele = _completeDele;
        _finish_Noti.wait = false;

        qNotification.Enqueue(_finish_Noti);
    }

    // 이동 알림입니다.
    public void SubNotification(long _who, List<Notice_RollMovingDice.TileBaseSubNotifications> _lsMoveTile, CompleteNotification _completeDele)
    {
        // Neutralizes barriers left from earlier batches so they do not halt ahead of this move
        // sequence. Barriers created below are made after this call and keep their true flag.
        ClearWait();

        foreach (var tileSub in _lsMoveTile)
        {
            // 타일마다 이동 노티를 생성합니다.
            Snotice_Client_Captin_Move deMove = new Snotice_Client_Captin_Move();
            deMove.who = _who;
            deMove.tile = tileSub.tidx;

            ClientSubNotificationDesc deMoveTile = new ClientSubNotificationDesc();

            // The move descriptor supplies its own protocol id, which ProcessSubNotification
            // matches against the captain-move constant.
            deMoveTile.t_idx = (GameRoomProtocolType)deMove.pID;
            deMoveTile.jsondata = Newtonsoft.Json.JsonConvert.SerializeObject(deMove);
            deMoveTile.completeDele = null;
            deMoveTile.wait = false;

            qNotification.Enqueue(deMoveTile);

            // 별도의 타입을 추가했습니다.

            ClientSubNotificationDesc deWaitMove = new ClientSubNotificationDesc();

            // Halts after each step so the captain's movement finishes before the tile's events
            // start.
            deWaitMove.t_idx = CLIENT_NOTI_WAIT;
            deWaitMove.jsondata = string.Empty;
            deWaitMove.completeDele = null;
            deWaitMove.wait = true;

            qNotification.Enqueue(deWaitMove);

            // 이동시 발생하는 노티를 생성합니다.
            foreach (var GroupNoti in tileSub.notilist)
            {
                // Each group is played together, and the barrier after it keeps the next group
                // from starting until all of this group's callbacks return.
                foreach (var Noti in GroupNoti)
                {
                    ClientSubNotificationDesc NotiDesc = new ClientSubNotificationDesc();

                    NotiDesc.t_idx = Noti.t_idx;
                    NotiDesc.jsondata = Noti.jsondata;
                    NotiDesc.completeDele = null;
                    NotiDesc.wait = false;

                    qNotification.Enqueue(NotiDesc);
                }

                ClientSubNotificationDesc deWaitEvent = new ClientSubNotificationDesc();

                deWaitEvent.t_idx = CLIENT_NOTI_WAIT;
                deWaitEvent.jsondata = string.Empty;
                deWaitEvent.completeDele = null;
                deWaitEvent.wait = true;

                qNotification.Enqueue(deWaitEvent);
            }
        }

        // 위의 모든 처리를 끝낸뒤에 실행합니다.
        // 마지막 노티를 생성합니다.

        ClientSubNotificationDesc _finish_Noti = new ClientSubNotificationDesc();

        // 모두 처리했다는 클라전용 노티
        _finish_Noti.t_idx = CLIENT_NOTI_FINISH;
        _finish_Noti.jsondata = string.Empty;
        _finish_Noti.completeDele = _completeDele;
        _finish_Noti.wait = false;

        qNotification.Enqueue(_finish_Noti);

        // Example: two tiles, where the first has one group of three notifications and the second
        // has none. The entries are move, wait, three notifications, wait, move, wait, finish, so
        // q_count is 9 if the queue started empty.
        q_count = qNotification.Count;
    }

    /// <summary>
    /// Enqueues server groups with a barrier after each group, so groups play one after another
    /// while the entries inside a group can overlap. An empty outer list yields only the finish
    /// entry.
    /// </summary>
    public void SubNotification(List<List<SubNotificationDesc>> _lsGroupNoti, CompleteNotification _completeDele)
    {
        // Same reason as in the move overload: earlier pending barriers are made inert so this
        // batch is not delayed by them.
        ClearWait();

        foreach (var GroupNoti in _lsGroupNoti)
        {
            foreach (var Noti in GroupNoti)
            {
                ClientSubNotificationDesc NotiDesc = new ClientSubNotificationDesc();

                NotiDesc.t_idx = Noti.t_idx;
                NotiDesc.jsondata = Noti.jsondata;
                NotiDesc.completeDele = null;
                NotiDesc.wait = false;

                qNotification.Enqueue(NotiDesc);
            }

            ClientSubNotificationDesc deWaitEvent = new ClientSubNotificationDesc();

            deWaitEvent.t_idx = CLIENT_NOTI_WAIT;
            deWaitEvent.jsondata = string.Empty;
            deWaitEvent.completeDele = null;
            deWaitEvent.wait = true;

            qNotification.Enqueue(deWaitEvent);
        }

        // 위의 모든 처리를 끝낸뒤에 실행합니다.
        // 마지막 노티를 생성합니다.

        ClientSubNotificationDesc _finish_Noti = new ClientSubNotificationDesc();

        // 모두 처리했다는 클라전용 노티
        _finish_Noti.t_idx = CLIENT_NOTI_FINISH;
        _finish_Noti.jsondata = string.Empty;
        _finish_Noti.completeDele = _completeDele;
        _finish_Noti.wait = false;

        qNotification.Enqueue(_finish_Noti);
        q_count = qNotification.Count;
    }

    /// <summary>
    /// Treats the whole list as one group: all entries, then a single barrier, then the finish
    /// entry. An empty list still enqueues the barrier, which passes at once because nothing is
    /// outstanding.
    /// </summary>
    public void SubNotification(List<SubNotificationDesc> _lsNoti, CompleteNotification _completeDele)
    {
        ClearWait();

        foreach (var Noti in _lsNoti)
        {
            ClientSubNotificationDesc NotiDesc = new ClientSubNotificationDesc();

            NotiDesc.t_idx = Noti.t_idx;
            NotiDesc.jsondata = Noti.jsondata;
            NotiDesc.completeDele = null;
            NotiDesc.wait = false;

            qNotification.Enqueue(NotiDesc);
        }

        // This barrier makes the finish callback wait until every entry above has completed.
        ClientSubNotificationDesc deWaitEvent = new ClientSubNotificationDesc();

        deWaitEvent.t_idx = CLIENT_NOTI_WAIT;
        deWaitEvent.jsondata = string.Empty;
        deWaitEvent.completeDele = null;
        deWaitEvent.wait = true;

        qNotification.Enqueue(deWaitEvent);

        ClientSubNotificationDesc _finish_Noti = new ClientSubNotificationDesc();

        // 모두 처리했다는 클라전용 노티
        _finish_Noti.t_idx = CLIENT_NOTI_FINISH;
        _finish_Noti.jsondata = string.Empty;
        _finish_Noti.completeDele = _completeDele;
        _finish_Noti.wait = false;

        qNotification.Enqueue(_finish_Noti);
    }

    /// <summary>
    /// Clears the global halt and the wait flag of every queued entry. When those barriers are
    /// later dequeued they assign false to wait, so they only count and complete themselves.
    /// </summary>
    private void ClearWait()
    {
        wait = false;

        // Entries are reference types, so changing the flag on the enumerated item changes the
        // queued entry itself.
        foreach (var deNoti in qNotification)
        {
            deNoti.wait = false;
        }
    }

    /// <summary>
    /// Driven by Unity's fixed timestep, so the queue advances by at most one entry per physics
    /// step and never while wait is set.
    /// </summary>
    private void FixedUpdate()
    {
        // The emptiness and wait checks are made outside the lock.
        if (qNotification.Count > 0 && !wait)
        {
            lock (qNotification)
            {
                ClientSubNotificationDesc Noti;
                // Dequeued before dispatch so a handler that enqueues more work does not see this
                // entry again.
                Noti = qNotification.Dequeue();

                q_count = qNotification.Count;

                switch (Noti.t_idx)
                {
                    // A finish entry marks the end of a batch: it discards any outstanding count
                    // and runs the caller's callback, if one was given.
                    case CLIENT_NOTI_FINISH:
                        sub_noti_count = 0;

                        if (Noti.completeDele != null)
                        {
                            Noti.completeDele();
                        }

                        break;

                    default:
                        // The entry's own wait flag goes along so that only barrier entries can
                        // raise the global flag.
                        ProcessSubNotification(Noti.t_idx, Noti.jsondata, Noti.wait);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Completion callback handed to every handler. Once the count drops below one, it clamps the
    /// count to zero and releases the queue. Extra calls cannot push it negative, because of that
    /// clamp.
    /// </summary>
    private void CompleteNoti()
    {
        sub_noti_count--;

        // Because of the below-one test, a barrier that arrives when nothing else is outstanding
        // (count 1, then 0 after its own completion) releases immediately and causes no pause.
        if (sub_noti_count < 1)
        {
            wait = false;
            sub_noti_count = 0;
        }
    }

    /// <summary>
    /// The entry's own flag decides whether the global flag is raised; whether the queue actually
    /// stalls is decided by the CompleteNoti call that follows in ProcessSubNotification.
    /// </summary>
    private void Handle_Wait_Notice(ref string _json, bool _wait)
    {
        wait = _wait;
    }

    /// <summary>
    /// SActor pattern: a prefab-made GameObject receives the type-specific actor component, and
    /// Set_SActor hands it the JSON and the completion callback, so the actor reports when it is
    /// done.
    /// </summary>
    private void Handle_Fortress_Combo(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_FortressComboInfo>();

        // Every SActor handler ends here; the added component must derive from SActor for the
        // lookup in Set_SActor to find it.
        Set_SActor(_sactor, ref _json);
    }

    /// <summary>
    /// Moves the local player's captain or another player's captain, decided by comparing the
    /// notice's uid with the logged-in account's uid.
    /// </summary>
    private void Handle_Captain_Move(ref string _json)
    {
        Snotice_Client_Captin_Move tNotice = Newtonsoft.Json.JsonConvert.DeserializeObject<Snotice_Client_Captin_Move>(_json);

        if (tNotice.who == MyUserData.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.MoveCaptain_Me(tNotice.tile, CompleteNoti);
        }
        else
        {
            InGameManager.Instance.MoveCaptain_Other(tNotice.tile, CompleteNoti);
        }
    }

    /// <summary>
    /// Forwards the charge values for one card to InGameManager, which calls CompleteNoti when it
    /// finishes.
    /// </summary>
    private void Handle_SNotice_CoolTurn(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_CoolTurn>(_json);

        InGameManager.Instance.SetCoolTurn(notice.uid, notice.cardidx, notice.curcharge, notice.maxcharge, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Ship_CoolTurn_MAX(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Ship_CoolTurn_MAX>(_json);

        InGameManager.Instance.SetCoolTurnMax(notice.who, notice.cardidx, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Ship_CoolTurn_Init(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Ship_CoolTurn_Init>(_json);

        InGameManager.Instance.SetCoolTurnInit(notice.who, notice.cardidx, CompleteNoti);
    }

    /// <summary>
    /// Shared setup for SActor-based handlers. The delegate is set before the JSON is passed, so an
    /// actor that finishes during SetSUBNotice can still report completion.
    /// </summary>
    private void Set_SActor(GameObject _sactor, ref string _json)
    {
        // Parents the actor under this manager's transform.
        Util.AttachTransform(_sactor, this.transform);

        var actor = _sactor.GetComponent<SActor>();
        // Without this, the actor's finish would never decrement sub_noti_count, and the next
        // barrier would stall the queue.
        actor.SetCompleteDelegate(CompleteNoti);
        actor.SetSUBNotice(ref _json);
    }

    /// <summary>
    /// Uses the SActor pattern; the actor component decides what JSON shape it reads.
    /// </summary>
    private void Handle_SNotice_SEN_Captain_HP_Damage(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Captain_HP_Damage>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_Captain_HP_Healing(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Captain_HP_Healing>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_Gold_Plus(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Gold_Plus>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_Gold_Minus(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Gold_Minus>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_Gold_Stolen(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Gold_Stolen>();

        Set_SActor(_sactor, ref _json);
    }

    /// <summary>
    /// Applies the build through InGameManager and plays an optional skill effect alongside it.
    /// </summary>
    private void Handle_SNotice_SEN_FortressBuild(ref string _json)
    {
        SNotice_SEN_FortressBuild buildNotice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_FortressBuild>(_json);

        // Only this call reports completion; the skill effect below is started with no callback,
        // so it does not hold the queue.
        InGameManager.Instance.SetBuild(buildNotice, CompleteNoti);

        // Looked up by the notice's efidx in the skill-effect rule table.
        SkillEffect(buildNotice);
    }

    private void Handle_SNotice_SEN_FortressStUP(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_FortressStUP>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_FortressStDN(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_FortressStDN>();

        Set_SActor(_sactor, ref _json);
    }

    /// <summary>
    /// Level changes go straight to InGameManager with the owner, fortress and new level;
    /// completion is reported through CompleteNoti.
    /// </summary>
    private void Handle_SNotice_SEN_FortressLvDN(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_FortressLvDN>(_json);

        InGameManager.Instance.SNotice_SEN_FortressLvDN(notice.owner, notice.fort, notice.lv, CompleteNoti);
    }

    private void Handle_SNotice_SEN_FortressLvUP(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_FortressLvUP>(_json);

        InGameManager.Instance.SNotice_SEN_FortressLvUP(notice.owner, notice.fort, notice.lv, CompleteNoti);
    }

    private void Handle_SNotice_SEN_FortressChangeOwner(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_FortressChangeOwner>(_json);

        InGameManager.Instance.SNotice_SEN_FortressChangeOwner(notice.reciver, notice.fort, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Trap_Shark(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Trap_Shark>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_Trap_SharkAndGoldBurn(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Trap_SharkAndGoldBurn>();

        Set_SActor(_sactor, ref _json);
    }

    // 캡틴, 트랩에 걸림, 체력 감소
    private void Handle_SNotice_SEN_Captain_HP_Damage_BY_TRAP(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Captain_HP_Damage_BY_TRAP>();

        Set_SActor(_sactor, ref _json);
    }

    // 캡틴, 트랩에 걸림, 체력 감소, 골드 감소
    private void Handle_SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP>();

        Set_SActor(_sactor, ref _json);
    }

    /// <summary>
    /// Finds the skill-effect rule whose efidx matches the notice and plays its finish script on
    /// the notice's tile. Completion comes from the effect's callback.
    /// </summary>
    private void Handle_SNotice_SEN_Finish_Magnet(ref string _json)
    {
        SNotice_SEN_Finish_Magnet notice = Newtonsoft.Json.JsonConvert.DeserializeObject<DLL_Common.Protocol.GameRoom.SkillEffectNotifications.SNotice_SEN_Finish_Magnet>(_json);

        // List.Find returns the first matching rule, or null when none matches.
        SkillEffectRuleDesc eDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((p) => { return p.efidx == notice.efidx; });

        // CompleteNoti is passed so the queue advances when the effect reports that it is done.
        Util.ShowSkillEffect(eDesc.eft_script_finish, TileManager.Instance.GetTileTransform(notice.tileidx), 60, CompleteNoti, true);
    }
	
	/// <summary>
	/// Passes the whole deserialized notice to InGameManager, which takes care of both parts of the
	/// trap result and then calls CompleteNoti.
	/// </summary>
	private void Handle_SNotice_SEN_Trap_SharkAndBuff(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Trap_SharkAndBuff>(_json);

        InGameManager.Instance.SNotice_SEN_Trap_SharkAndBuff(notice, CompleteNoti);
		
    }

    private void Handle_SNotice_SEN_Trap_SharkAndMagnet(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Trap_SharkAndMagnet>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_Trap_BuildAndStolen(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Trap_BuildAndStolen>(_json);

        InGameManager.Instance.SNotice_SEN_Trap_BuildAndStolen(notice, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Add(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Add>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_Immune(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Immune>(_json);

        InGameManager.Instance.SNotice_SEN_Immune(notice, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Finish(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Finish>(_json);

        InGameManager.Instance.SNotice_SEN_Finish(notice, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Remove(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Remove>(_json);

        InGameManager.Instance.SNotice_SEN_Remove(notice, CompleteNoti);
    }

    /// <summary>
    /// InGameManager's call here takes no callback, so the handler completes the entry itself right
    /// after the update.
    /// </summary>
    private void Handle_SNotice_SEN_EquipTurnInfo(ref string _json)
    {
        // 총 쿨타임, 보호막 관련
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_EquipTurnInfo>(_json);

        InGameManager.Instance.SNotice_SEN_EquipTurnInfo(notice.efseqid, notice.curturn, notice.maxturn);

        // Completes synchronously, so this entry never holds a barrier open.
        CompleteNoti();
    }

    private void Handle_SNotice_SEN_Remove_EquipSkill(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Remove_EquipSkill>(_json);

        InGameManager.Instance.SNotice_SEN_Remove_EquipSkill(notice, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Defend_StatDN(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Defend_StatDN>(_json);

        InGameManager.Instance.SNotice_SEN_Defend_StatDN(notice, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Kick_MyHighLvFortress(ref string _json)
    {
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_Kick_MyHighLvFortress>();

        Set_SActor(_sactor, ref _json);
    }
    private void Handle_SNotice_SEN_PopUpCannon(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_PopUpCannon>(_json);
        InGameManager.Instance.SNotice_SEN_PopUpCannon(notice, CompleteNoti);
    }
    private void Handle_SNotice_SEN_TakeDamageBYKickMyHighLvFortress(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_TakeDamageBYKickMyHighLvFortress>(_json);
        InGameManager.Instance.SNotice_SEN_TakeDamageBYKickMyHighLvFortress(notice, CompleteNoti);
    }

    /// <summary>
    /// Uses the SActor pattern, with a debug log line on each dispatch.
    /// </summary>
    private void Handle_SNotice_SEN_SetHP_E_Lightning(ref string _json)
    {
        Debug.Log("Handle_SNotice_SEN_SetHP_E_Lightning");
        GameObject _sactor = ObjectLoader.Instance.MakeGO("SActor");
        _sactor.AddComponent<SActor_SNotice_SEN_SetHP_E_Lightning>();

        Set_SActor(_sactor, ref _json);
    }

    private void Handle_SNotice_SEN_FortressDemolish(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_FortressDemolish>(_json);
        InGameManager.Instance.SNotice_SEN_FortressDemolish(notice, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Captain_CombatBuff_ReduceDMG(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Captain_CombatBuff_ReduceDMG>(_json);
        InGameManager.Instance.SNotice_SEN_Captain_CombatBuff_ReduceDMG(notice, CompleteNoti);
    }
    private void Handle_SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk>(_json);
        InGameManager.Instance.SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk(notice, CompleteNoti);
    }
    private void Handle_SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG>(_json);
        InGameManager.Instance.SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG(notice, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Cantain_HP_Damage_DOT(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Cantain_HP_Damage_DOT>(_json);

        InGameManager.Instance.SNotice_SEN_Cantain_HP_Damage_DOT(notice, CompleteNoti);
    }

    private void Handle_SNotice_SEN_Direction_Blizzard(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_SEN_Direction_Blizzard>(_json);
        InGameManager.Instance.SNotice_SEN_Direction_Blizzard(notice, CompleteNoti);
    }

    private void Handle_SNotice_TakeDamageByPass(ref string _json)
    {
        Debug.LogWarning("Handle_SNotice_TakeDamageByPass");

        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_TakeDamageByPass>(_json);
        InGameManager.Instance.SNotice_TakeDamageByPass(notice, CompleteNoti);
    }

    private void Handle_SNotice_Tutorial_PopUp(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_Tutorial_PopUp>(_json);
        InGameManager.Instance.SNotice_Tutorial_PopUp(notice, CompleteNoti);
    }

    private void Handle_SNotice_Round_Alarm(ref string _json)
    {
        var notice = Newtonsoft.Json.JsonConvert.DeserializeObject<SNotice_Round_Alarm>(_json);
        InGameManager.Instance.SNotice_Round_Alarm(notice, CompleteNoti);
    }

    /// <summary>
    /// Plays the build's configured skill effect on the built fortress's tile, if the rule names a
    /// script.
    /// </summary>
    private void SkillEffect(SNotice_SEN_FortressBuild _noti)
    {
        SkillEffectRuleDesc eDesc = ConfigData.theRules_SkillEffects_DataTable.effectlist.Find((p) => { return p.efidx == _noti.efidx; });

        // A missing script means no effect is shown for this rule.
        if (string.IsNullOrEmpty(eDesc.eft_script))
        {
            return;
        }

        // A dash is treated the same as an empty script: no effect.
        if (eDesc.eft_script.Equals("-"))
        {
            return;
        }

        // Started with a null callback and false flag. Unlike the magnet finish effect, it is not
        // tied to the notification counter.
        Util.ShowSkillEffect(eDesc.eft_script, TileManager.Instance.GetTileTransform(_noti.fort), 1000, null, false);
    }

    // 타일 리스트를 리턴받는 func입니다.
    private void MapTile_None(ref List<Transform> list)
    {

    }

    /// <summary>
    /// Appends the transforms of tiles whose owner value is below 1, that is, tiles with no owner.
    /// The list is appended to, not cleared first.
    /// </summary>
    private void MapTile_Empty(ref List<Transform> list)
    {
        foreach (var deTiles in TileManager.Instance.lsTiles)
        {
            // An owner value of zero or below counts as unowned, the same test Fortress_Enemy uses
            // to skip tiles.
            if (deTiles.owner < 1)
            {
                list.Add(deTiles.transform);
            }
        }
    }

    /// <summary>
    /// Appends the tiles owned by the logged-in account, matched by uid.
    /// </summary>
    private void Fortress_My(ref List<Transform> list)
    {
        foreach (var deTiles in TileManager.Instance.lsTiles)
        {
            if (deTiles.owner == MyUserData.instance.srvData.accPrimeIf.uid)
            {
                list.Add(deTiles.transform);
            }
        }
    }

    /// <summary>
    /// Appends the tiles owned by any account other than the local one, skipping unowned tiles
    /// first so they never count as enemy tiles.
    /// </summary>
    private void Fortress_Enemy(ref List<Transform> list)
    {
        foreach (var deTiles in TileManager.Instance.lsTiles)
        {
            // Without this check, unowned tiles (owner below 1) would pass the not-mine test below
            // and be added.
            if (deTiles.owner < 1)
            {
                continue;
            }

            if (deTiles.owner != MyUserData.instance.srvData.accPrimeIf.uid)
            {
                list.Add(deTiles.transform);
            }
        }
    }
}

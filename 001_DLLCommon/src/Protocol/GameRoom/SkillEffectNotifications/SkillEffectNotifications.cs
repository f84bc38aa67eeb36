using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_Common.Protocol.GameRoom.SkillEffectNotifications
{
    public class SNotice_CoolTurn : SkillEffectNotification
    {
        public long uid;
        public int cardidx;
        public int curcharge;
        public int maxcharge;

        public SNotice_CoolTurn()
        {
            pID = (int)GameRoomProtocolType.SNotice_CoolTurn;
        }
    }

    public class SNotice_SEN_Add : SkillEffectNotification
    {
        public long caster;
        public SkillEffect_TargetType t_type;
        public long t_idx;
        public int efidx;
        public int curturn;
        public int maxturn;
        public eDestroyedWise wise;
        public long efseqid;

        public SNotice_SEN_Add()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Add;
        }
    }

    public class SNotice_SEN_Cantain_HP_Damage_DOT : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int dotdmg;
        public int post_hp;

        public SNotice_SEN_Cantain_HP_Damage_DOT()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Cantain_HP_Damage_DOT;
        }
    }

    public class SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;

        public SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG;
        }
    }

    public class SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;

        public SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk;
        }
    }

    public class SNotice_SEN_Captain_CombatBuff_ReduceDMG : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;

        public SNotice_SEN_Captain_CombatBuff_ReduceDMG()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Captain_CombatBuff_ReduceDMG;
        }
    }

    public class SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int dmg;
        public int post_hp;
        public int gold;
        public int post_gold;

        public SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP;
        }
    }

    public class SNotice_SEN_Captain_HP_Damage : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int stype;
        public int dmg;
        public int post_hp;

        public SNotice_SEN_Captain_HP_Damage()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage;
        }
    }

    public class SNotice_SEN_Captain_HP_Damage_2 : SkillEffectNotification
    {
        public SNotice_SEN_Captain_HP_Damage_2()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage_2;
        }
    }

    public class SNotice_SEN_Captain_HP_Damage_BY_TRAP : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int dmg;
        public int post_hp;

        public SNotice_SEN_Captain_HP_Damage_BY_TRAP()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Captain_HP_Damage_BY_TRAP;
        }
    }

    public class SNotice_SEN_Captain_HP_Healing : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int heal;
        public int post_hp;

        public SNotice_SEN_Captain_HP_Healing()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Captain_HP_Healing;
        }
    }

    public class SNotice_SEN_Defend_StatDN : SkillEffectNotification
    {
        public long efseqid;

        public SNotice_SEN_Defend_StatDN()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Defend_StatDN;
        }
    }

    public class SNotice_SEN_Direction_Blizzard : SkillEffectNotification
    {
        public int efidx;

        public SNotice_SEN_Direction_Blizzard()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Direction_Blizzard;
        }
    }

    public class SNotice_SEN_EquipTurnInfo : SkillEffectNotification
    {
        public long efseqid;
        public int curturn;
        public int maxturn;

        public SNotice_SEN_EquipTurnInfo()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_EquipTurnInfo;
        }
    }

    public class SNotice_SEN_Finish : SkillEffectNotification
    {
        public long efseqid;

        public SNotice_SEN_Finish()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Finish;
        }
    }

    public class SNotice_SEN_Finish_Magnet : SkillEffectNotification
    {
        public int efidx;
        public int tileidx;

        public SNotice_SEN_Finish_Magnet()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Finish_Magnet;
        }
    }

    public class SNotice_SEN_FortressBuild : SkillEffectNotification
    {
        public long owner;
        public int fort;
        public int efidx;

        public SNotice_SEN_FortressBuild()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_FortressBuild;
        }
    }

    public class SNotice_SEN_FortressChangeOwner : SkillEffectNotification
    {
        public long reciver;
        public int fort;

        public SNotice_SEN_FortressChangeOwner()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_FortressChangeOwner;
        }
    }

    public class SNotice_SEN_FortressDemolish : SkillEffectNotification
    {
        public int fort;

        public SNotice_SEN_FortressDemolish()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_FortressDemolish;
        }
    }

    public class SNotice_SEN_FortressLvDN : SkillEffectNotification
    {
        public long owner;
        public int fort;
        public int lv;

        public SNotice_SEN_FortressLvDN()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_FortressLvDN;
        }
    }

    public class SNotice_SEN_FortressLvUP : SkillEffectNotification
    {
        public long owner;
        public int fort;
        public int lv;

        public SNotice_SEN_FortressLvUP()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_FortressLvUP;
        }
    }

    public class SNotice_SEN_FortressStDN : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public int fort;
        public int st;

        public SNotice_SEN_FortressStDN()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_FortressStDN;
        }
    }

    public class SNotice_SEN_FortressStUP : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public int fort;
        public int st;

        public SNotice_SEN_FortressStUP()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_FortressStUP;
        }
    }

    public class SNotice_SEN_Gold_Minus : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int amount;
        public int post;

        public SNotice_SEN_Gold_Minus()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Gold_Minus;
        }
    }

    public class SNotice_SEN_Gold_Plus : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int amount;
        public int post;

        public SNotice_SEN_Gold_Plus()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Gold_Plus;
        }
    }

    public class SNotice_SEN_Gold_Stolen : SkillEffectNotification
    {
        public long giver;
        public long receiver;
        public int efidx;
        public int amount;
        public int giver_post;
        public int receiver_post;

        public SNotice_SEN_Gold_Stolen()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Gold_Stolen;
        }
    }

    public class SNotice_SEN_Immune : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;

        public SNotice_SEN_Immune()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Immune;
        }
    }

    public class SNotice_SEN_Kick_MyHighLvFortress : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int fromtile;
        public int totile;

        public SNotice_SEN_Kick_MyHighLvFortress()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Kick_MyHighLvFortress;
        }
    }

    public class SNotice_SEN_PopUpCannon : SkillEffectNotification
    {
        public long who;
        public int fortidx;

        public SNotice_SEN_PopUpCannon()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_PopUpCannon;
        }
    }

    public class SNotice_SEN_Remove : SkillEffectNotification
    {
        public long efseqid;

        public SNotice_SEN_Remove()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Remove;
        }
    }

    public class SNotice_SEN_Remove_EquipSkill : SkillEffectNotification
    {
        public int efidx;
        public List<long> targets = new List<long>();

        public SNotice_SEN_Remove_EquipSkill()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Remove_EquipSkill;
        }
    }

    public class SNotice_SEN_SetHP_E_Lightning : SkillEffectNotification
    {
        public int efidx;
        public int tileidx;

        public SNotice_SEN_SetHP_E_Lightning()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_SetHP_E_Lightning;
        }
    }

    public class SNotice_SEN_Ship_CoolTurn_Init : SkillEffectNotification
    {
        public long who;
        public int cardidx;

        public SNotice_SEN_Ship_CoolTurn_Init()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Ship_CoolTurn_Init;
        }
    }

    public class SNotice_SEN_Ship_CoolTurn_MAX : SkillEffectNotification
    {
        public long who;
        public int cardidx;

        public SNotice_SEN_Ship_CoolTurn_MAX()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Ship_CoolTurn_MAX;
        }
    }

    public class SNotice_SEN_TakeDamageBYKickMyHighLvFortress : SkillEffectNotification
    {
        public long who;
        public int fort_dmg;
        public int post_hp;

        public SNotice_SEN_TakeDamageBYKickMyHighLvFortress()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_TakeDamageBYKickMyHighLvFortress;
        }
    }

    public class SNotice_SEN_Trap_BuildAndStolen : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;
        public int turncnt;

        public SNotice_SEN_Trap_BuildAndStolen()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Trap_BuildAndStolen;
        }
    }

    public class SNotice_SEN_Trap_Shark : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;

        public SNotice_SEN_Trap_Shark()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Trap_Shark;
        }
    }

    public class SNotice_SEN_Trap_SharkAndBuff : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;

        public SNotice_SEN_Trap_SharkAndBuff()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Trap_SharkAndBuff;
        }
    }

    public class SNotice_SEN_Trap_SharkAndGoldBurn : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;

        public SNotice_SEN_Trap_SharkAndGoldBurn()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Trap_SharkAndGoldBurn;
        }
    }

    public class SNotice_SEN_Trap_SharkAndMagnet : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;

        public SNotice_SEN_Trap_SharkAndMagnet()
        {
            pID = (int)GameRoomProtocolType.SNotice_SEN_Trap_SharkAndMagnet;
        }
    }

    public class SNotice_TakeDamageByPass : SkillEffectNotification
    {
        public long who;
        public int dmg;
        public int passcnt;
        public int post_hp;

        public SNotice_TakeDamageByPass()
        {
            pID = (int)GameRoomProtocolType.SNotice_TakeDamageByPass;
        }
    }
}

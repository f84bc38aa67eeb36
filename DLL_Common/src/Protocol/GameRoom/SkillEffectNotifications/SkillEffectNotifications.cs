/*
 * Declares the payload classes for skill-effect notices in a game room, one class per kind of
 * notice. Each class is a plain set of public fields on top of the pID it inherits, with no logic:
 * the sender fills the fields and a receiver reads them, so renaming or retyping a field changes
 * the message shape. Several classes have identical layouts, so only their class or pID tells them
 * apart. Fields such as caster, who, owner, giver and receiver are long, while efidx, cardidx,
 * tileidx and fort are int.
 */
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_Common.Protocol.GameRoom.SkillEffectNotifications
{
    /// <summary>
    /// curcharge and maxcharge travel together, so a receiver gets both values in one notice
    /// without keeping earlier state.
    /// </summary>
    public class SNotice_CoolTurn : SkillEffectNotification
    {
        public long uid;
        public int cardidx;
        public int curcharge;
        public int maxcharge;
    }

    /// <summary>
    /// Carries efseqid along with caster, target and turns. The same efseqid field appears alone on
    /// SNotice_SEN_Finish, SNotice_SEN_Remove and SNotice_SEN_Defend_StatDN, so those notices can
    /// be matched to this one by that value.
    /// </summary>
    public class SNotice_SEN_Add : SkillEffectNotification
    {
        public long caster;
        public SkillEffect_TargetType t_type;
        /// <summary>
        /// t_idx is a long, wide enough for the long values used by caster and who, and it is read
        /// together with t_type.
        /// </summary>
        public long t_idx;
        public int efidx;
        public int curturn;
        public int maxturn;
        public eDestroyedWise wise;
        public long efseqid;
    }

    public class SNotice_SEN_Cantain_HP_Damage_DOT : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int dotdmg;
        public int post_hp;
    }

    /// <summary>
    /// The three CombatBuff classes and SNotice_SEN_Immune share one layout (caster, efidx,
    /// efseqid), so handling code cannot tell them apart from their fields alone; the class or pID
    /// decides.
    /// </summary>
    public class SNotice_SEN_Captain_CombatBuff_E_TakeMoreDMG : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
    }

    public class SNotice_SEN_Captain_CombatBuff_Nodecide_WinAtk : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
    }

    public class SNotice_SEN_Captain_CombatBuff_ReduceDMG : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
    }

    /// <summary>
    /// Carries an hp change and a gold change in one notice, each with its own post value, so both
    /// can be updated from a single message.
    /// </summary>
    public class SNotice_SEN_Captain_HPDmg_GoldMinus_BY_TRAP : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int dmg;
        public int post_hp;
        public int gold;
        public int post_gold;
    }

    public class SNotice_SEN_Captain_HP_Damage : SkillEffectNotification
    {
        public long who;
        public int efidx;
        /// <summary>
        /// stype is the one field that SNotice_SEN_Captain_HP_Damage_BY_TRAP lacks; otherwise the
        /// two classes have the same fields.
        /// </summary>
        public int stype;
        public int dmg;
        public int post_hp;
    }

    /// <summary>
    /// Has no fields of its own, so it carries only pID.
    /// </summary>
    public class SNotice_SEN_Captain_HP_Damage_2 : SkillEffectNotification
    {
    }

    public class SNotice_SEN_Captain_HP_Damage_BY_TRAP : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int dmg;
        public int post_hp;
    }

    public class SNotice_SEN_Captain_HP_Healing : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int heal;
        public int post_hp;
    }

    public class SNotice_SEN_Defend_StatDN : SkillEffectNotification
    {
        public long efseqid;
    }

    public class SNotice_SEN_Direction_Blizzard : SkillEffectNotification
    {
        public int efidx;
    }

    public class SNotice_SEN_EquipTurnInfo : SkillEffectNotification
    {
        public long efseqid;
        public int curturn;
        public int maxturn;
    }

    public class SNotice_SEN_Finish : SkillEffectNotification
    {
        public long efseqid;
    }

    public class SNotice_SEN_Finish_Magnet : SkillEffectNotification
    {
        public int efidx;
        public int tileidx;
    }

    public class SNotice_SEN_FortressBuild : SkillEffectNotification
    {
        public long owner;
        public int fort;
        public int efidx;
    }

    public class SNotice_SEN_FortressChangeOwner : SkillEffectNotification
    {
        public long reciver;
        public int fort;
    }

    public class SNotice_SEN_FortressDemolish : SkillEffectNotification
    {
        public int fort;
    }

    public class SNotice_SEN_FortressLvDN : SkillEffectNotification
    {
        public long owner;
        public int fort;
        public int lv;
    }

    public class SNotice_SEN_FortressLvUP : SkillEffectNotification
    {
        public long owner;
        public int fort;
        public int lv;
    }

    public class SNotice_SEN_FortressStDN : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public int fort;
        public int st;
    }

    public class SNotice_SEN_FortressStUP : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public int fort;
        public int st;
    }

    public class SNotice_SEN_Gold_Minus : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int amount;
        public int post;
    }

    public class SNotice_SEN_Gold_Plus : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int amount;
        public int post;
    }

    /// <summary>
    /// Has one post value per side, giver_post and receiver_post, because a single amount changes
    /// two balances.
    /// </summary>
    public class SNotice_SEN_Gold_Stolen : SkillEffectNotification
    {
        public long giver;
        public long receiver;
        public int efidx;
        public int amount;
        public int giver_post;
        public int receiver_post;
    }

    public class SNotice_SEN_Immune : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
    }

    public class SNotice_SEN_Kick_MyHighLvFortress : SkillEffectNotification
    {
        public long who;
        public int efidx;
        public int fromtile;
        public int totile;
    }

    public class SNotice_SEN_PopUpCannon : SkillEffectNotification
    {
        public long who;
        public int fortidx;
    }

    public class SNotice_SEN_Remove : SkillEffectNotification
    {
        public long efseqid;
    }

    public class SNotice_SEN_Remove_EquipSkill : SkillEffectNotification
    {
        public int efidx;
        /// <summary>
        /// Starts as an empty list, so it is not null after construction and can be looped over or
        /// added to without a null check.
        /// </summary>
        public List<long> targets = new List<long>();
    }

    public class SNotice_SEN_SetHP_E_Lightning : SkillEffectNotification
    {
        public int efidx;
        public int tileidx;
    }

    public class SNotice_SEN_Ship_CoolTurn_Init : SkillEffectNotification
    {
        public long who;
        public int cardidx;
    }

    public class SNotice_SEN_Ship_CoolTurn_MAX : SkillEffectNotification
    {
        public long who;
        public int cardidx;
    }

    public class SNotice_SEN_TakeDamageBYKickMyHighLvFortress : SkillEffectNotification
    {
        public long who;
        public int fort_dmg;
        public int post_hp;
    }

    /// <summary>
    /// The four Shark trap classes and this one all share caster, efidx, efseqid and tileidx; only
    /// this one adds turncnt.
    /// </summary>
    public class SNotice_SEN_Trap_BuildAndStolen : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;
        public int turncnt;
    }

    public class SNotice_SEN_Trap_Shark : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;
    }

    public class SNotice_SEN_Trap_SharkAndBuff : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;
    }

    public class SNotice_SEN_Trap_SharkAndGoldBurn : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;
    }

    public class SNotice_SEN_Trap_SharkAndMagnet : SkillEffectNotification
    {
        public long caster;
        public int efidx;
        public long efseqid;
        public int tileidx;
    }

    /// <summary>
    /// Unlike the SEN_ damage notices, this one has no efidx and carries passcnt instead.
    /// </summary>
    public class SNotice_TakeDamageByPass : SkillEffectNotification
    {
        public long who;
        public int dmg;
        public int passcnt;
        public int post_hp;
    }
}

/*
 * Plays a fortress attack on a captain. The GUI is locked first, then the attack plays, then a hit
 * effect plays on the target's horse model. The HP bar updates and the sub-notices run. The
 * buttons are unlocked and made idle again in CompleteSubNoti, which completes the notice with its
 * ack.
 */
using UnityEngine;
using DLL_Common.Protocol.GameRoom; 

/// <summary>
/// 요새 공격
/// </summary>
public class Actor_Notice_FortressAttackInvader : Actor
{
	Notice_FortressAttackInvader notice;

	public override void SetNotice<T>(T _notice)
	{
        notice = _notice as Notice_FortressAttackInvader;
        PlayActor();
	}

    protected override void PlayActor()
    {
        GameGUIManager.Instance.SetSkillRangeOff();
        GameGUIManager.Instance.AllButtonCancle();
        GameGUIManager.Instance.LockButtons();
        GameGUIManager.Instance.buttonManager.All_SIdle();
        
        //요새공격 연출
        InGameManager.Instance.TileFortressAttack(notice, CompleteFortressAttack );
    }

    void CompleteFortressAttack() 
    {
        string skillName = "FX_horse_hit_01";
        // The heavy effect is used only when the damage is above half of dice_max, and the
        // division is integer division. With dice_max 12 the limit is 6, so 7 damage is heavy and
        // 6 is light.
        if (notice.fort_dmg > GameGUIManager.Instance.dice_max / 2)
        {
            skillName = "FX_horse_hit_02";
        }


        Transform tranHorse = null;

        // target.idx is compared with the local uid to choose which horse model takes the effect.
        if (notice.target.idx == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            tranHorse = GameGUIManager.Instance.GetHorseModelTran_Me();
        }
        else
        {
            tranHorse = GameGUIManager.Instance.GetHorseModelTran_You();
        }

        // If the target survives, Start_Skill updates HP and starts the sub-notices itself, and
        // the effect has no end callback. If HP reaches 0, Start_Skill_End updates HP, and the
        // sub-notices start only from CompleteHit once the effect ends.
        if (notice.target_hp > 0)
        {
            Util.ShowSkillEffect(Start_Skill, skillName, tranHorse, 55, null, false);        
        }
        else
        {
            Util.ShowSkillEffect(Start_Skill_End, skillName, tranHorse, 55, CompleteHit, false);       
        }
    }

    void Start_Skill()
    {               
        if (notice.target.idx == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.SetHealthMeDown(notice.target_hp, notice.fort_dmg, null, true);
            if (notice.fort_dmg != 0)
            {
                GameGUIManager.Instance.CaptainHit_Me();
            }
        }
        else
        {
            InGameManager.Instance.SetHealthYouDown(notice.target_hp, notice.fort_dmg, null, true);
            if (notice.fort_dmg != 0)
            {
                GameGUIManager.Instance.CaptainHit_You();
            }
        }

        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNoti);
    }

    void Start_Skill_End()
    {
        // Only the lethal path turns slow mode off.
        GameGUIManager.Instance.SetSlow(false);

        if (notice.target.idx == MonoSingleton<MyUserData>.instance.srvData.accPrimeIf.uid)
        {
            InGameManager.Instance.SetHealthMeDown(notice.target_hp, notice.fort_dmg, null, true);
            if ( notice.fort_dmg != 0)
            {
                GameGUIManager.Instance.CaptainHit_Me();
            }
        }
        else
        {
            InGameManager.Instance.SetHealthYouDown(notice.target_hp, notice.fort_dmg, null, true);
            if (notice.fort_dmg != 0)
            {
                GameGUIManager.Instance.CaptainHit_You();
            }
        }
    }

    void CompleteHit( )
    {
        GameNotificationManager.Instance.SubNotification(notice.notilist, CompleteSubNoti);
    }

    void CompleteSubNoti()
    {        
        GameGUIManager.Instance.UnLockButtons();
        GameGUIManager.Instance.buttonManager.All_Idle_Able();
        this.CompleteNotification(notice.bNeedAck, notice.nSeq);
    }
}

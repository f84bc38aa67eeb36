/*
 * Keeps a list of registered ButtonController instances and pushes state changes to them. It can
 * cancel every controller except a clicked one, switch each to Set_Idle or Set_SIdle depending on
 * CheckSkill, and route per-card updates by cidx. Controllers must register through
 * AddButtonController after Awake clears the list. Set_Use clears turn_skill flags and ResetMyTurn
 * sets them back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ButtonManager : MonoBehaviour
{
    public List<ButtonController> bcs = new List<ButtonController>();
    public void ResetMyTurn()
    {
        foreach(var i in bcs)
        {
            i.turn_skill = true;
        }
    }

    void Awake()
    {
        // Any controller added before Awake runs is dropped here, so registration has to happen
        // afterwards.
        bcs.Clear();
    }
    public void AddButtonController(ButtonController _bc)
    {
        bcs.Add(_bc);
    }

    public void ClickCard(ButtonController _bc = null)
    {
        foreach(var i in bcs)
        {
            // The controller passed in keeps its state, and every other controller is canceled.
            if(i.Equals(_bc))
                continue;
            
            i.Set_Cancel();
        }
    }

    public void All_Idle()
    {
        foreach(var i in bcs)
        {
            i.Set_Idle();
        }
    }

    public void All_Idle_Able()
    {
        foreach(var i in bcs)
        {
            // CheckSkill chooses for each controller between the normal idle and the SIdle state.
            if(i.CheckSkill())
                i.Set_Idle();
            else
                i.Set_SIdle();
        }
    }

    public bool CanAbleSkill()
    {
        foreach(var i in bcs)
        {
            if(i.CheckSkill())
                return true;
        }

        return false;
    }

    public void All_SIdle()
    {
        foreach(var i in bcs)
        {
            i.Set_SIdle();
        }
    }

    public void Set_Use(int _cidx, DelegateClose _dele = null)
    {
        bool coupon = false;

        foreach(var i in bcs)
        {
            if(i.cidx == _cidx)
            {
                if(i.type == DLL_Common.Enums.RewardType.Reward_Pack_Coupon)
                    coupon = true;

                i.turn_skill = false;
                i.Set_Use(_dele);

                // Only the first controller with a matching cidx is used.
                break;
            }
        }

        // A non-coupon card, or a cidx with no match, clears turn_skill on every non-coupon
        // controller. A coupon only clears its own flag, so the other cards stay usable.
        if(!coupon)
        {
            foreach(var i in bcs)
            {
                if(i.type == DLL_Common.Enums.RewardType.Reward_Pack_Coupon)
                    continue;

                i.turn_skill = false;
            }
        }

        All_Idle_Able();
    }

    public void Set_CardState(int _cidx, bool _used)
    {
        foreach(ButtonController i in bcs)
        {
            if(i.cidx == _cidx)
            {
                i.SetCardState(_used);
                break;
            }
        }
    }

    public void End_Cancel(ButtonController _bc)
    {
        foreach(var i in bcs)
        {
            if(i.Equals(_bc))
                continue;
            
            i.End_Cancel();
        }
    }

    public void Click_Target(int _seq)
    {
        foreach(var i in bcs)
        {
            i.Click_Target(_seq);
        }
    }

    public void Set_CoolTurn(int _cidx, int _cur, int _max)
    {
        // A controller with this cidx must be registered, because Find returns null when none
        // matches.
        ButtonController bc = bcs.Find(p => p.cidx == _cidx);
        bc.Set_CoolTurn(_cur, _max);
    }

    public void Set_CoolTurnMax(int _cidx)
    {
        ButtonController bc = bcs.Find(p => p.cidx == _cidx);
        bc.Set_CoolTurnMax();
    }

    public void Set_CoolTurnInit(int _cidx)
    {
        ButtonController bc = bcs.Find(p => p.cidx == _cidx);
        bc.Set_CoolTurnInit();
    }
}

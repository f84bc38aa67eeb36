/*
 * Holds user asset data: a ticket balance split into free and paid parts, tutorial progress,
 * profile info, ad-view status, and the reward payloads that implement IViewAdReward.
 * ViewAdGameResult and ViewAdChestCard clear their counters through Initialize.
 */
using System;
using DLL_Common;
using DLL_Common.Adventure;
using DLL_Common.Enums;
using DLL_Common.Constraints;

namespace DLL_Common.UserAssets
{
    public class TicketAssets
    {
        /// <summary>
        /// Computed on each read by adding the int free_cur to the long paid_cur in long
        /// arithmetic. For example, 3 free plus 10 paid gives 13.
        /// </summary>
        public long     Currency { get { return free_cur + paid_cur; } }

        public long     ridx;
        public int      code;
        public int      free_cur;
        public int      free_max;
        
        public int      free_ac_rt;
        /// <summary>
        /// Each new instance starts with CommonConstraints.TC_Rum_AC_Time converted to int.
        /// </summary>
        public int      free_ac_ct = (int)CommonConstraints.TC_Rum_AC_Time;

        public long     paid_cur;
    }

    public class TutorialInfo
    {
        public int      tuto_step=0;
        public bool     bDone=false;
    }

    public class UserPrimeInfo
    {
        public long     uid;
        public string   nick;

        public int      nick_chg;

        public bool     isLinkFaceBook;
        public int      isRecvPush;
    }

    public class ViewAdInfo
    {
        public ViewAdType   type;

        public int          remaincnt;

        public float        timesec;
        public long         remainsec;
        public long         maxsec;
    }

    public class ViewAdGameResult : IViewAdReward
    {
        public int wincnt;
        public int gold;
        public int combo;
        public int ko;
        public int boss;

        public void Initialize()
        {
            wincnt = 0;
            gold = 0;
            combo = 0;
            ko = 0;
            boss = 0;
        }
    }

    public class ViewAdChestCard : IViewAdReward
    {
        public int chestidx;
        public int opencnt;
        public DateTime open_dt;
        public int type;
        public int cardid;
        public int cnt;

        /// <summary>
        /// Zeroes every numeric field but leaves open_dt at whatever DateTime it held.
        /// </summary>
        public void Initialize()
        {
            chestidx=0;
            opencnt = 0;
            type=0;
            cardid=0;
            cnt=0;
        }
    }

    public class ViewAdFreeChest : IViewAdReward
    {
        public int viewPerChest;

    }
}

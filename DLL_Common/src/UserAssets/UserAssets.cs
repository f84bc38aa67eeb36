/*
 * Defines the deck, dice-option, currency and bonus data classes. DeckData.InitEmpty fills its
 * four slot lists. FinanceAssetWallets creates its gold and gem entries in the parameterless
 * constructor, but not in the int overload. MoveDiceBonus and DiceRerollAbility group option
 * values under a move-dice index.
 */
using System.Collections.Generic;

using DLL_Common.Enums.GameRoom;
using DLL_Common.Enums;
using DLL_Common.Constraints;

namespace DLL_Common.UserAssets
{
    public class DeckData
    {
        public List<DeckData.CardSlot> captainSlots = new List<CardSlot>();
        public List<DeckData.CardSlot> shipSlots = new List<CardSlot>();
        public List<DeckData.CardSlot> crewSlots = new List<CardSlot>();
        public List<DeckData.DiceSlot> mdiceSlots = new List<DiceSlot>();

        /// <summary>
        /// Appends slots instead of replacing them, so calling it on a deck that already has slots
        /// adds a second set. Each slot gets a 1-based idx: a maximum of 3 gives idx 1, 2 and 3,
        /// and a maximum of zero or less adds none.
        /// </summary>
        public void InitEmpty()
        {
            int idx = 0;
            while(idx < CommonConstraints.Deck_CaptainSlot_Max)
            {
                CardSlot c = new CardSlot();
                c.idx = idx + 1;
                this.captainSlots.Add(c);
                ++idx;
            }
            idx = 0;
            while (idx < CommonConstraints.Deck_ShipSlot_Max)
            {
                CardSlot c = new CardSlot();
                c.idx = idx + 1;
                this.shipSlots.Add(c);
                ++idx;
            }
            idx = 0;
            while (idx < CommonConstraints.Deck_CrewSlot_Max)
            {
                CardSlot c = new CardSlot();
                c.idx = idx + 1;
                this.crewSlots.Add(c);
                ++idx;
            }
            idx = 0;
            while (idx < CommonConstraints.Deck_MDiceSlot_Max)
            {
                DiceSlot d = new DiceSlot();
                d.idx = idx + 1;
                this.mdiceSlots.Add(d);
                ++idx;
            }
        }

        public class CardSlot
        {
            /// <summary>
            /// Position within its list. It is 1-based when set by InitEmpty and stays 0 for slots
            /// built directly.
            /// </summary>
            public int idx = 0;

            public long   card_sid  = 0;
            public int    card_idx  = 0;
            public int    card_lv   = 0;
        }

        public class DiceSlot
        {
            public int idx = 0;

            public long dice_sid = 0;
            public int dice_idx = 0;

            /// <summary>
            /// Null until assigned. InitEmpty leaves it null on every dice slot it creates.
            /// </summary>
            public DiceRerollAbility ab = null;
        }
    }

    public class Deck
    {
        public long ridx;
        public int  idx;
        public string alias;
        public DeckData deckdata = new DeckData();
    }

    public class DiceRerollAbility
    {
        public int mdiceidx = 0;
        public bool bOpen = false;
        public List<DiceOpt> base_list = new List<DiceOpt>();
        public List<DiceOpt> add_list = new List<DiceOpt>();
    }

    public class DiceOpt
    {
        public int slotidx = 0;
        public eDiceOpt dice_opt = eDiceOpt.none;
        public int value = 0;
    }

    public class FinanceAsset
    {
        /// <summary>
        /// Recomputed on every read as free plus paid. Both parts are long, so the sum is too.
        /// </summary>
        public long Currency { get { return free_cur + paid_cur; }  }

        public long ridx;
        public int fnCode;
        public long free_cur;
        public long paid_cur;
    }

    public class FinanceAssetWallets
    {
        public FinanceAsset GOLD = null;
        public FinanceAsset GEM = null;

        public FinanceAssetWallets()
        {
            InitGoldEntity();
            InitGemEntity();
        }
        /// <summary>
        /// Leaves GOLD and GEM null. The int argument is ignored, and InitGoldEntity or
        /// InitGemEntity can create the entries later.
        /// </summary>
        public FinanceAssetWallets(int noinit)
        {
        }

        /// <summary>
        /// Creates GOLD with fnCode 1 only when it is null, so a repeated call keeps the existing
        /// object and its balances.
        /// </summary>
        public void InitGoldEntity()
        {
            if (null == GOLD)
            {
                GOLD = new FinanceAsset();
                GOLD.fnCode = 1;
            }
        }

        /// <summary>
        /// Same guard as InitGoldEntity; the new gem entry gets fnCode 2.
        /// </summary>
        public void InitGemEntity()
        {
            if (null == GEM)
            {
                GEM = new FinanceAsset();
                GEM.fnCode = 2;
            }
        }

    }

    public class ItemCommonDesc
    {
        public int type;
        public int v1;
        public int v2;
        public int v3;

        public int GoldTrans = 0;

        public RewardType trans_type = RewardType.None;
    }

    public class MoveDiceBonus
    {
        public int mdiceidx = 0;
        public List<BonusNode> list = new List<BonusNode>();

        public class BonusNode
        {
            public RewardType type = RewardType.None;
            public int value = 0;
        }
    }
}

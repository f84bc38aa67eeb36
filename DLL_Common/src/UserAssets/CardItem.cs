/*
 * Holds the owned-card and roadmap records that lobby responses and reward packs carry in their
 * lists. Captain, crew and ship cards add no fields to CardItem, so they are told apart only by
 * their type and the list that holds them; DiceItem adds reroll options.
 */
using System;
using DLL_Common.Enums;
using DLL_Common.UserAssets.KeyValueProperties;

namespace DLL_Common.UserAssets
{
    /// <summary>
    /// .
    /// @CSDOC
    /// </summary>
    public class jdRoadMapNode
    {
        public int idx;
        /// <summary>
        /// Nullable and null by default, so a node can carry no take date.
        /// </summary>
        public DateTime? take_dt = null;
    }



    /// <summary>
    /// .
    /// @CSDOC
    /// </summary>
    public class CardItem
    {
        public long SID;
        /// <summary>
        /// RewardsTableCSVReader::RewardsTransferInterface::sub_uid
        /// </summary>
        public int ID;
        public int Lv;
        public int Cnt;
        public DateTime crt_dt;
        public DateTime rt_dt;
    }

    /// <summary>
    /// .
    /// @CSDOC
    /// </summary>
    public class CaptainCardItem : CardItem
    {
    }

    /// <summary>
    /// .
    /// @CSDOC
    /// </summary>
    public class CrewCardItem : CardItem
    {
    }

    /// <summary>
    /// .
    /// @CSDOC
    /// </summary>
    public class ShipCardItem : CardItem
    {
    }

    /// <summary>
    /// .
    /// @CSDOC
    /// </summary>
    public class DiceItem : CardItem
    {
        public DiceRerollAbility opts;
    }
}

/*
 * Wraps lists of card skill effects and dice option captions, and defines battle dice rows with
 * bbid and side.
 */
using System.Collections.Generic;
using DLL_DataTables.UserAssets;

namespace DLL_DataTables.Cards
{
    public class CardSkillDataTable
    {
        public List<CardSkillEffectDesc> skilleffectlist;
    }

    public class DiceOptsClientDataTable
    {
        public List<OptCaptionDesc> opt_range_list;
    }

    public class BattleDiceDesc
    {
        public int bbid;
        public int side;
    }
}

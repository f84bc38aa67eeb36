/*
 * Pairs captain and crew card rows with their level stat rows, and groups move dice, move dice
 * prices and battle dice; BattleDiceDesc comes from the Cards namespace.
 */
using System.Collections.Generic;

namespace DLL_DataTables.UserAssets
{
    public class CaptainCardDataTable
    {
        public List<CaptainCardDesc> card_list;
        public List<CaptainCardLevelStatDesc> card_lvlist;
    }

    public class CrewCardDataTable
    {
        public List<CrewCardDesc> card_list;
        public List<CrewCardLevelStatDesc> card_lvlist;
    }

    public class DiceDataTable
    {
        public List<MoveDiceDesc> movedice_list;
        public List<MoveDicePriceDesc> movedice_price_list;
        public List<DLL_DataTables.Cards.BattleDiceDesc> battledice_list;
    }
}

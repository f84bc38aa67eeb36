/*
 * Pairs ship card rows with per-level stat rows, both defined in UserAssets.
 */
using System.Collections.Generic;
using DLL_DataTables.UserAssets;

namespace DLL_DataTables.Shipyard
{
    public class ShipCardDataTable
    {
        public List<ShipCardDesc> card_list;
        public List<ShipCardLevelStatDesc> card_lvlist;
    }
}

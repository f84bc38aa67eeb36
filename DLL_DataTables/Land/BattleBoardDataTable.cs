/*
 * Gathers the four BattleBoards row lists (boards, maps, tiles and cost rules) into one table.
 */
using System.Collections.Generic;
using DLL_DataTables.BattleBoards;

namespace DLL_DataTables.Land
{
    public class BattleBoardDataTable
    {
        public List<BattleBoardDesc> boardList;
        public List<BattleMapDesc> map_list;
        public List<BattleBoardTile> tileList;
        public List<BuildingCostRule> bdcostList;
    }
}

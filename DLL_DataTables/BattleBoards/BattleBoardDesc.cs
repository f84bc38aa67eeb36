/*
 * Row types for the battle board table: boards, maps, tiles and building cost rules, each a set of
 * public fields.
 */
using DLL_Common.Enums;

namespace DLL_DataTables.BattleBoards
{
    public class BattleBoardDesc
    {
        public int idx;
    }

    public class BattleMapDesc
    {
        public int tilelist_key;
        public int boss_id;
        public int boss_HP;
        public int max_round;
        public string background_prefab;
    }

    public class BattleBoardTile
    {
        public int kidx;
        public BattleBoardTileFortBuildType fortbuildtype;
        public int bdcost_refid;
    }

    public class BuildingCostRule
    {
        /// <summary>
        /// Picks which kind of cost a row gives. With no explicit values the members are 0, 1 and
        /// 2, so reordering them changes the numbers they stand for.
        /// </summary>
        public enum ContextType
        {
            BuildingHp,
            DEF,
            MethodSet,
        }

        public int gidx;
        public int lv;
        public ContextType type;
        public int costvalue;
    }
}

/*
 * Defines the rows behind the card and dice tables. Captain, ship and crew cards share CardDesc's
 * columns; captain and crew add a few strings, and ship adds none. Level stat rows are a separate
 * class for each kind and differ in columns: only captain and ship have as_chargup, ship has no
 * maxhp, and ship names its level lv where the others use clv. Skill effects, move dice, reroll
 * prices and dice option captions complete the set.
 */
using DLL_Common.Enums;

namespace DLL_DataTables.UserAssets
{
    public class CardDesc
    {
        public int cidx;
        public int bb_id;
        public int grade;
        public string icon;
        public string c_name;
        public string c_desc;
        public string c_skill_name;
        public string c_skill_type;
        public int trans_gold;
    }

    public class CaptainCardDesc : CardDesc
    {
        public string skill_voice;
        public string skill_sfx;
    }

    public class ShipCardDesc : CardDesc
    {
    }

    public class CrewCardDesc : CardDesc
    {
        public string portrait;
    }

    public class CaptainCardLevelStatDesc
    {
        public int cidx;
        public int clv;
        public int as_id;
        public int as_chargup;
        public int maxhp;
        public int ingame_gold;
        public int up_count;
        public int up_gold;
    }

    /// <summary>
    /// Uses lv where the other two level rows use clv, so code that reads levels across card kinds
    /// must use each class's own field.
    /// </summary>
    public class ShipCardLevelStatDesc
    {
        public int cidx;
        public int lv;
        public int as_id;
        public int as_chargup;
        public int ingame_gold;
        public int up_count;
        public int up_gold;
    }

    public class CrewCardLevelStatDesc
    {
        public int cidx;
        public int clv;
        public int as_id;
        public int maxhp;
        public int ingame_gold;
        public int up_count;
        public int up_gold;
    }

    /// <summary>
    /// rangetype is an enum while eftype and rangeinfo are strings, and ev1 to ev5 are plain ints
    /// whose meaning this class does not fix.
    /// </summary>
    public class CardSkillEffectDesc
    {
        public int sid;
        public string eftype;
        public SkillEffect_RangeType rangetype;
        public string rangeinfo;
        public int ev1;
        public int ev2;
        public int ev3;
        public int ev4;
        public int ev5;
        public string icon1;
        public string icon2;
        public string desc;
        public string c_skill_desc;
        public string c_ingame_skill_desc;
    }

    public class MoveDiceDesc
    {
        public int idx;
        public string name;
        public string icon;
        public string icon_result;
        public eDiceOpt base_opt;
        public int cnt_add_opt;
        public string dice_mesh;
        public string dice_material;
        public string dice_texture;
        public string dice_tail;
    }

    public class MoveDicePriceDesc
    {
        public int idx;
        public int reroll_value;
    }

    public class OptCaptionDesc
    {
        public eDiceOpt dice_opt;
        public int min;
        public int max;
        public string opt_min;
        public string opt_max;
        public string opt_desc;
        public string opt_icon;
        public string opt_icon_mini;
        public string opt_effect;
    }
}

/*
 * Lists skill-effect rule rows keyed by efidx, each with an EffectSkillType and many string
 * columns. targettype and teamspec are strings rather than enums, so any text in them loads
 * without being checked.
 */
using System.Collections.Generic;
using DLL_Common.Enums.GameRoom;

namespace DLL_DataTables.InGames
{
    public class SkillEffectRuleDesc
    {
        public int efidx;
        public string effectname;
        public EffectSkillType skilltype;
        public string targettype;
        public string teamspec;
        public string mark_small;
        public string mark_big;
        public string eft_script;
        public string eft_script_sub;
        public string eft_script_install;
        public string eft_script_finish;
        public string eft_script_finish_prepare;
        public string eft_script_quake;
    }

    public class Rules_SkillEffects_DataTable
    {
        public List<SkillEffectRuleDesc> effectlist;
    }
}

/*
 * Holds boss caption rows for in-game and loading use, each with a bbgrade and text, plus a
 * per-language dictionary from key to text.
 */
using System.Collections.Generic;

namespace DLL_DataTables.Clients
{
    public class BossCaptionDesc
    {
        public int bbgrade;
        public string caption;
    }

    public class CaptionScriptDataTable
    {
        public List<BossCaptionDesc> ingame_boss_script;
        public List<BossCaptionDesc> loading_boss_script;
    }

    // 한 언어의 캡션: key -> text (DataTable/Caption_<SystemLanguage>.json)
    public class CaptionDataTable
    {
        public Dictionary<string, string> dic_caption;
    }
}

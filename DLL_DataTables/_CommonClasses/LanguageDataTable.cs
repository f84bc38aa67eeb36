/*
 * Lists languages, each a DLL_Common SystemLanguage paired with a font name.
 */
using System.Collections.Generic;

namespace DLL_DataTables._CommonClasses
{
    public class LanguageDesc
    {
        public DLL_Common.Enums.SystemLanguage language;
        public string fontname;
    }

    public class LanguageDataTable
    {
        public List<LanguageDesc> language;
    }
}

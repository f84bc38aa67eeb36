/*
 * Client languages numbered from English at 0, so Korean is 1 and IndiaEnglish is 13.
 */
namespace DLL_Common.Enums
{
    public enum SystemLanguage
    {
        English = 0,
        Korean,
        Japanese,
        ChinaSimlified,
        ChinaTraditional,
        Portuguese,
        Spanish,
        German,
        French,
        Russian,
        Indonesia,
        Vietnam,
        Thailand,
        IndiaEnglish,
    }
}

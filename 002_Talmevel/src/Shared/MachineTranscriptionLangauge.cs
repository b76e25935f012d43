/*
 * Converts language values in both directions between MachineTranscriptionLangauge and
 * ContentLanguage, using one switch in an extension method and one in a factory method. Each
 * switch names the same 19 languages, so a value converted one way and then back returns the value
 * it started with. Most pairs share a member name. The two Chinese members are the exceptions:
 * they map by region to the simplified and traditional forms. Any value a switch does not name,
 * including an integer cast to either enum, throws NotImplementedException instead of returning a
 * default.
 */
using System;

namespace Talmevel.Shared
{
    /// <summary>
    /// Extension methods converting between MachineTranscriptionLangauge
    /// and ContentLanguage
    /// </summary>
    public static class MachineTranscriptionLangaugeExtensions
    {
        /// <summary>
        /// Extensiont method to convert a
        /// MachineTranscriptionLangauge to a
        /// ContentLanguage
        /// </summary>
        /// <param name="machineTranscriptLanguage">This</param>
        /// <returns>A matching ContentLanguage</returns>
        public static ContentLanguage ToContentLanguage(
            this MachineTranscriptionLangauge machineTranscriptLanguage)
        {
            // Adding a member to MachineTranscriptionLangauge needs a case here and the matching
            // case in V3From, or converting that member throws at run time; the compiler does not
            // flag a missing case.
            switch (machineTranscriptLanguage)
            {
                case MachineTranscriptionLangauge.English_USA:
                    return ContentLanguage.English_USA;
                case MachineTranscriptionLangauge.English_GBR:
                    return ContentLanguage.English_GBR;
                case MachineTranscriptionLangauge.Spanish_MEX:
                    return ContentLanguage.Spanish_MEX;
                case MachineTranscriptionLangauge.German:
                    return ContentLanguage.German;
                // The names differ here: the region-suffixed Chinese_CHN maps to
                // Chinese_Simplified, so a name-based conversion such as Enum.Parse on ToString
                // would not find this pair.
                case MachineTranscriptionLangauge.Chinese_CHN:
                    return ContentLanguage.Chinese_Simplified;
                case MachineTranscriptionLangauge.Spanish_ESP:
                    return ContentLanguage.Spanish_ESP;
                case MachineTranscriptionLangauge.French:
                    return ContentLanguage.French;
                case MachineTranscriptionLangauge.Portuguese:
                    return ContentLanguage.Portuguese;
                case MachineTranscriptionLangauge.Japanese:
                    return ContentLanguage.Japanese;
                case MachineTranscriptionLangauge.Dutch:
                    return ContentLanguage.Dutch;
                case MachineTranscriptionLangauge.Korean:
                    return ContentLanguage.Korean;
                case MachineTranscriptionLangauge.Polish:
                    return ContentLanguage.Polish;
                case MachineTranscriptionLangauge.English_AUS:
                    return ContentLanguage.English_AUS;
                // Chinese_TWN pairs with Chinese_Traditional, matching the reverse case in V3From.
                case MachineTranscriptionLangauge.Chinese_TWN:
                    return ContentLanguage.Chinese_Traditional;
                case MachineTranscriptionLangauge.Danish:
                    return ContentLanguage.Danish;
                case MachineTranscriptionLangauge.Finnish:
                    return ContentLanguage.Finnish;
                case MachineTranscriptionLangauge.Hungarian:
                    return ContentLanguage.Hungarian;
                case MachineTranscriptionLangauge.Norwegian:
                    return ContentLanguage.Norwegian;
                case MachineTranscriptionLangauge.Swedish:
                    return ContentLanguage.Swedish;
                // An unnamed value, for example (MachineTranscriptionLangauge)999, reaches here,
                // and its ToString gives the number, so the message ends with "999".
                default:
                    throw new NotImplementedException(
                        "No content language conversion present for :" +
                        machineTranscriptLanguage.ToString());
            }
        }
    }

    /// <summary>
    /// Static class providing utility methods for generating MachineTranscriptionLanguage
    /// objects from other language forms
    /// </summary>
    public static class MachineTranscriptionLanguageFactory
    {
        /// <summary>
        /// Factory to create a version 3 MachineTranscriptionLangauge from a ContentLanguage.
        /// </summary>
        /// <param name="contentLanguage"></param>
        /// <returns></returns>
        public static MachineTranscriptionLangauge V3From(ContentLanguage contentLanguage)
        {
            // Inverse of ToContentLanguage over the same 19 languages; any ContentLanguage that
            // ToContentLanguage never produces has no case here and throws below.
            switch (contentLanguage)
            {
                case ContentLanguage.English_USA:
                    return MachineTranscriptionLangauge.English_USA;
                case ContentLanguage.English_GBR:
                    return MachineTranscriptionLangauge.English_GBR;
                case ContentLanguage.Spanish_MEX:
                    return MachineTranscriptionLangauge.Spanish_MEX;
                case ContentLanguage.German:
                    return MachineTranscriptionLangauge.German;
                // Chinese_Simplified and Chinese_Traditional map back to the region-suffixed
                // members, undoing the two renamed cases in ToContentLanguage.
                case ContentLanguage.Chinese_Simplified:
                    return MachineTranscriptionLangauge.Chinese_CHN;
                case ContentLanguage.Chinese_Traditional:
                    return MachineTranscriptionLangauge.Chinese_TWN;
                case ContentLanguage.Spanish_ESP:
                    return MachineTranscriptionLangauge.Spanish_ESP;
                case ContentLanguage.French:
                    return MachineTranscriptionLangauge.French;
                case ContentLanguage.Portuguese:
                    return MachineTranscriptionLangauge.Portuguese;
                case ContentLanguage.Japanese:
                    return MachineTranscriptionLangauge.Japanese;
                case ContentLanguage.Dutch:
                    return MachineTranscriptionLangauge.Dutch;
                case ContentLanguage.Korean:
                    return MachineTranscriptionLangauge.Korean;
                case ContentLanguage.Polish:
                    return MachineTranscriptionLangauge.Polish;
                case ContentLanguage.English_AUS:
                    return MachineTranscriptionLangauge.English_AUS;
                case ContentLanguage.Danish:
                    return MachineTranscriptionLangauge.Danish;
                case ContentLanguage.Finnish:
                    return MachineTranscriptionLangauge.Finnish;
                case ContentLanguage.Hungarian:
                    return MachineTranscriptionLangauge.Hungarian;
                case ContentLanguage.Norwegian:
                    return MachineTranscriptionLangauge.Norwegian;
                case ContentLanguage.Swedish:
                    return MachineTranscriptionLangauge.Swedish;
                // Because this throws instead of returning a fallback, a caller never gets a
                // different language than it passed in; callers that may pass other
                // ContentLanguage values must catch NotImplementedException.
                default:
                    throw new NotImplementedException(
                        "No machine language conversion present for :" +
                        contentLanguage.ToString());
            }
        }
    }
}

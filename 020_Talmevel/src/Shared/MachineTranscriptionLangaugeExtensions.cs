/*
 * Converts a MachineTranscriptionLanguage to the matching ContentLanguage as an extension method,
 * so callers write value.ToContentLanguage(). It is the inverse of
 * MachineTranscriptionLanguageFactory.V3From: each of the 22 named cases here maps back through
 * V3From to the value it started from.
 */
using System;

namespace Talmevel.Shared
{
    /// <summary>
    /// Extensions for MachineTranscriptionLangauge
    /// </summary>
    public static class MachineTranscriptionLangaugeExtensions
    {
        /// <summary>
        /// Convert to Content Language
        /// </summary>
        /// <param name="machineTranscriptLanguage">Machine Transcription Language</param>
        /// <returns>Converted Content Language</returns>
        public static ContentLanguage ToContentLanguage(this MachineTranscriptionLanguage machineTranscriptLanguage)
        {
            // Most cases map to the ContentLanguage of the same name. A language added to
            // MachineTranscriptionLanguage needs its own case here, or converting it throws at the
            // default branch.
            switch(machineTranscriptLanguage)
            {
                case MachineTranscriptionLanguage.English_USA:
                    return ContentLanguage.English_USA;
                case MachineTranscriptionLanguage.English_GBR:
                    return ContentLanguage.English_GBR;
                case MachineTranscriptionLanguage.Spanish_MEX:
                    return ContentLanguage.Spanish_MEX;
                case MachineTranscriptionLanguage.German:
                    return ContentLanguage.German;
                // The two Chinese values are named by country on this side (CHN, TWN) but by
                // script on the ContentLanguage side: Chinese_CHN becomes Chinese_Simplified and
                // Chinese_TWN becomes Chinese_Traditional.
                case MachineTranscriptionLanguage.Chinese_CHN:
                    return ContentLanguage.Chinese_Simplified;
                case MachineTranscriptionLanguage.Spanish_ESP:
                    return ContentLanguage.Spanish_ESP;
                case MachineTranscriptionLanguage.French:
                    return ContentLanguage.French;
                case MachineTranscriptionLanguage.Portuguese:
                    return ContentLanguage.Portuguese;
                case MachineTranscriptionLanguage.Japanese:
                    return ContentLanguage.Japanese;
                case MachineTranscriptionLanguage.Dutch:
                    return ContentLanguage.Dutch;
                case MachineTranscriptionLanguage.Korean:
                    return ContentLanguage.Korean;
                case MachineTranscriptionLanguage.Polish:
                    return ContentLanguage.Polish;
                case MachineTranscriptionLanguage.English_AUS:
                    return ContentLanguage.English_AUS;
                case MachineTranscriptionLanguage.Chinese_TWN:
                    return ContentLanguage.Chinese_Traditional;
                case MachineTranscriptionLanguage.Danish:
                    return ContentLanguage.Danish;
                case MachineTranscriptionLanguage.Finnish:
                    return ContentLanguage.Finnish;
                case MachineTranscriptionLanguage.Hungarian:
                    return ContentLanguage.Hungarian;
                case MachineTranscriptionLanguage.Norwegian:
                    return ContentLanguage.Norwegian;
                case MachineTranscriptionLanguage.Swedish:
                    return ContentLanguage.Swedish;
                case MachineTranscriptionLanguage.Russian:
                    return ContentLanguage.Russian;
                case MachineTranscriptionLanguage.Italian:
                    return ContentLanguage.Italian;
                case MachineTranscriptionLanguage.Thai:
                    return ContentLanguage.Thai;
                default:
                    // Any value without a case raises NotImplementedException, not
                    // ArgumentException. ToString in the message gives the member name, or the
                    // bare number for a value cast from an integer with no defined name.
                    throw new NotImplementedException("No content language conversion present for :" + machineTranscriptLanguage.ToString());
            }
        }
    }
}

/*
 * Converts a ContentLanguage to the MachineTranscriptionLanguage with the same meaning, the
 * reverse of ToContentLanguage. The 22 ContentLanguage values it accepts are the same set keyed in
 * ContentLanguageHelpers' tag and display-name tables, so any language with an IETF tag there also
 * converts here.
 */
using System;

namespace Talmevel.Shared
{
    /// <summary>Factory for interconverting between the MachineTranscriptLanugage and ContentLanguage enums.</summary>
    public static class MachineTranscriptionLanguageFactory
    {
        /// <summary>Convert the specified ContentLanguage to a MachineTranscriptionLanguage.</summary>
        public static MachineTranscriptionLanguage V3From(ContentLanguage contentLanguage)
        {
            // Cases are one-to-one: no two ContentLanguage values share a target, which keeps the
            // round trip through ToContentLanguage lossless. Adding a case here without the
            // matching case in ToContentLanguage would break that symmetry.
            switch (contentLanguage)
            {
                case ContentLanguage.English_USA:                    return MachineTranscriptionLanguage.English_USA;
                case ContentLanguage.English_GBR:                    return MachineTranscriptionLanguage.English_GBR;
                case ContentLanguage.Spanish_MEX:                    return MachineTranscriptionLanguage.Spanish_MEX;
                case ContentLanguage.German:                         return MachineTranscriptionLanguage.German;
                // The script-named Chinese variants map to the country-named machine values:
                // Chinese_Simplified to Chinese_CHN and Chinese_Traditional to Chinese_TWN.
                case ContentLanguage.Chinese_Simplified:             return MachineTranscriptionLanguage.Chinese_CHN;
                case ContentLanguage.Chinese_Traditional:            return MachineTranscriptionLanguage.Chinese_TWN;
                case ContentLanguage.Spanish_ESP:                    return MachineTranscriptionLanguage.Spanish_ESP;
                case ContentLanguage.French:                         return MachineTranscriptionLanguage.French;
                case ContentLanguage.Portuguese:                     return MachineTranscriptionLanguage.Portuguese;
                case ContentLanguage.Japanese:                       return MachineTranscriptionLanguage.Japanese;
                case ContentLanguage.Dutch:                          return MachineTranscriptionLanguage.Dutch;
                case ContentLanguage.Korean:                          return MachineTranscriptionLanguage.Korean;
                case ContentLanguage.Polish:                         return MachineTranscriptionLanguage.Polish;
                case ContentLanguage.English_AUS:                    return MachineTranscriptionLanguage.English_AUS;
                case ContentLanguage.Danish:                         return MachineTranscriptionLanguage.Danish;
                case ContentLanguage.Finnish:                        return MachineTranscriptionLanguage.Finnish;
                case ContentLanguage.Hungarian:                      return MachineTranscriptionLanguage.Hungarian;
                case ContentLanguage.Norwegian:                      return MachineTranscriptionLanguage.Norwegian;
                case ContentLanguage.Swedish:                        return MachineTranscriptionLanguage.Swedish;
                case ContentLanguage.Russian:                        return MachineTranscriptionLanguage.Russian;
                case ContentLanguage.Italian:                        return MachineTranscriptionLanguage.Italian;
                case ContentLanguage.Thai:                           return MachineTranscriptionLanguage.Thai;
                default:
                    // Any ContentLanguage outside the 22 cases throws NotImplementedException,
                    // whose message ends with the value's name. Callers converting a user-chosen
                    // language need to be ready for this exception.
                    throw new NotImplementedException("No machine language conversion present for :" + contentLanguage.ToString());
            }
        }
    }
}

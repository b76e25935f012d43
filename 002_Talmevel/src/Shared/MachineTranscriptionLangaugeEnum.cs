using System;

namespace Talmevel.Shared
{
    /// <summary>
    /// Enum for the machine transcription language
    /// Note: changing the order of the elements in this enum will make the values unreadable on the DB as they are saved to the DB as numbers.
    /// </summary>
    public enum MachineTranscriptionLangauge : byte
    {
        /// <summary>
        /// Numbering starts at 3, so zero, the default for this enum, matches no named language.
        /// Values are persisted as bytes and are limited to 255, so new languages need the next
        /// unused number.
        /// </summary>
        English_USA = 3,
        English_GBR = 4,
        German = 5,
        Spanish_MEX = 6,
        Chinese_CHN = 7,
        Spanish_ESP = 8,
        French = 9,
        Portuguese = 10,
        Japanese = 11,
        Dutch = 12,
        Korean = 13,
        Polish = 14,
        English_AUS = 15,
        Chinese_TWN = 16,
        Danish = 17,
        Finnish = 18,
        Hungarian = 19,
        Norwegian = 20,
        Swedish = 21
    }

}

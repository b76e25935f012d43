namespace Talmevel.Shared
{
    /// <summary>
    /// String representations are used in config; update support code between the two after adding a language here.
    /// The mapping between byte representation and language codes supported by IBM Watson will be defined in config.
    /// </summary>
    /// <remarks>
    /// Due to backwards-compatibility constraints, these can never be changed
    /// </remarks>
    public enum MachineTranscriptionLanguage : byte
    {
        /// <summary>
        /// Values start at 3, so 0, 1 and 2 are not valid languages and a default byte of zero maps
        /// to no member.
        /// </summary>
        English_USA = 3,
        English_GBR = 4,
        German = 5,
        Spanish_MEX = 6,
        Chinese_CHN = 7, // Chinese (Mandarin)
        Spanish_ESP = 8,
        French = 9,
        Portuguese = 10,
        Japanese = 11,
        Dutch = 12,
        Korean = 13,
        Polish = 14,
        English_AUS = 15,
        /// <summary>
        /// Chinese_TWN is 16, not next to Chinese_CHN at 7; values follow the order languages were
        /// added.
        /// </summary>
        Chinese_TWN = 16, // Chinese (Mandarin)
        Danish = 17,
        Finnish = 18,
        Hungarian = 19,
        Norwegian = 20,
        Swedish = 21,
        Russian = 22,
        Italian = 23,
        /// <summary>
        /// Thai is 24; a new language takes 25, since existing numbers are fixed.
        /// </summary>
        Thai = 24
    }
}

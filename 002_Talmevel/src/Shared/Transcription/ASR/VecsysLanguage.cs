/*
 * Seven lowercase three-letter language codes, numbered 0 to 6 in declared order.
 */
namespace Talmevel.Shared.Transcription.ASR
{
    #region enums

    public enum VecsysLanguage
    {
        eng, fre, ara, chi, spa, ita, rus
    }

    #endregion
}

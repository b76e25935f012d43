/*
 * Holds settings for a transcription request; only the language code varies per instance, and the
 * constructor fixes the others.
 */
namespace Talmevel.Shared.Transcription.ASR
{
    public class VecsysSettings
    {
        /// <summary>
        /// Private setters keep every value fixed once the constructor has run.
        /// </summary>
        public string TranscriptionType { get; private set; }
        public string LanguageCode { get; private set; }
        public int QualityLevel { get; private set; }
        public int NumberOfAudioChannels { get; private set; }

        public VecsysSettings(string languageCode)
        {
            QualityLevel = 1;

            NumberOfAudioChannels = 1;

            TranscriptionType = "lcs";

            LanguageCode = languageCode;
        }
    }
}

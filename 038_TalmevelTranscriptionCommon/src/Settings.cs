using System;

using Talmevel.Settings;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Transcription.Common
{
    /// <summary>
    /// Provides access to default settings for human transcription
    /// </summary>
    class Settings : SettingsProvider<Settings>
    {
        /// <summary>
        ///  Gets the amount of time between loops of the background job checking for new Transcription requests.
        /// </summary>
        [FromAppConfig("Talmevel.Shared.Settings")]
        public TimeSpan TranscriptionSleepInterval { get; private set; } = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Gets the timeout to get provider media url
        /// </summary>
        [FromAppConfig("Talmevel.Transcription.Properties")]
        public TimeSpan MediaUploadTimeout { get; private set; } = TimeSpan.FromMilliseconds(300000);

        /// <summary>
        /// Gets the address of each provider's API, for production and for test accounts.
        /// </summary>
        public string Cielo24ProdBaseUrl { get; private set; } = "https://api.cielo24.com/";
        public string Cielo24TestBaseUrl { get; private set; } = "https://sandbox.cielo24.com/";
        public string AutomaticSyncProdBaseUrl { get; private set; } = "https://api.automaticsync.com/";
        public string AutomaticSyncTestBaseUrl { get; private set; } = "https://sandboxapi.automaticsync.com/";
        public string VerbitProdBaseUrl { get; private set; } = "https://api.verbit.co/";
        public string VerbitTestBaseUrl { get; private set; } = "https://sandbox-api.verbit.co/";
        public string AiMediaProdBaseUrl { get; private set; } = "https://aic-api.ai-media.tv";
        public string AiMediaTestBaseUrl { get; private set; } = "http://sandbox-api-aic.ai-live.com";
        public string RevProdBaseUrl { get; private set; } = "https://api.rev.com/";
        public string RevTestBaseUrl { get; private set; } = "https://api-sandbox.rev.com/";
        public string ThreePlayMediaProdBaseUrl { get; private set; } = "https://api.3playmedia.com/";
        public string ThreePlayMediaTestBaseUrl { get; private set; } = "https://sandbox.3playmedia.com/";
    }
}

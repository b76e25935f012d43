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
    }
}

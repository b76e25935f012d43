using System;
using Talmevel.Settings;

namespace Talmevel.Common
{
    /// <summary>
    /// Settings of the base library, read from the "Talmevel.Common" section.
    /// </summary>
    public class Settings : SettingsProvider<Settings>
    {
        public int RetryCount { get; set; } = 3;

        public TimeSpan RetryTimeout { get; set; } = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Root of the web application's pages, e.g. "/Talmevel".
        /// </summary>
        public string appRoot { get; set; } = "/Talmevel";

        public TimeSpan EncodeProgressUpdateInterval { get; set; } = TimeSpan.FromSeconds(1);

        public TimeSpan EncodeTimeoutInterval { get; set; } = TimeSpan.FromMinutes(10);

        public TimeSpan EncodeCompleteCheckTimeoutInterval { get; set; } = TimeSpan.FromSeconds(30);

        public TimeSpan EncodeEOSTimeoutInterval { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Words shorter than this are left out when two event texts are compared for similarity.
        /// </summary>
        public int RemoveSimilarEventsMinimumStringLength { get; set; } = 3;
    }
}

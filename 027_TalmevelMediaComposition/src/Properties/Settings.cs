using System;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Media.Composition.Properties
{
    /// <summary>
    /// Settings for the media composition engine.
    /// </summary>
    [FromAppConfig("Talmevel.Media.Composition.Properties.Settings")]
    public class Settings : Talmevel.Settings.SettingsProvider<Settings>
    {
        /// <summary>
        /// How often the engine reports progress.
        /// </summary>
        public TimeSpan DefaultProgressUpdateInterval { get; private set; } = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Progress weight of the encode step of a canonical conversion, against the detection step after it.
        /// </summary>
        public double CanonicalizeEncodeStepProgressWeight { get; private set; } = 0.9;

        public double CanonicalizeDetectionStepProgressWeight { get; private set; } = 0.1;

        /// <summary>
        /// JSON configuration of the native engine's logger; empty gives LoggerConfig.Default().
        /// </summary>
        public string NativeLogConfig { get; private set; } = "";

        /// <summary>
        /// Black padding kept after the last fade of a composition.
        /// </summary>
        public TimeSpan TrailingBlackness { get; private set; } = TimeSpan.Zero;

        /// <summary>
        /// Smaller media files (the stubs a disconnect leaves) are taken as corrupt and are not downloaded.
        /// </summary>
        public long MediaPackagerMinFileSizeBytes { get; private set; } = 1024;

        /// <summary>
        /// A first slide that starts within this interval is moved to the start when no video lies under it.
        /// </summary>
        public TimeSpan FirstSlideSnapInterval { get; private set; } = TimeSpan.FromSeconds(5);
    }
}

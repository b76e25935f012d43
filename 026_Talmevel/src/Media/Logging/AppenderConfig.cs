/*
 * Per-appender log settings read from and written to JSON: a general level, a Gstreamer level and
 * optional per-category Gstreamer overrides.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Talmevel.Media.Logging
{
    public class AppenderConfig
    {
        /// <summary>
        /// Written as the enum name, not its number. A JSON object without Level gets Error from
        /// this initializer, not the Warning that Default() sets.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public LogLevel Level = LogLevel.Error;

        // Custom log levels for specific Gstreamer log event categories.
        [JsonProperty(ItemConverterType = typeof(StringEnumConverter))]
        public Dictionary<string, LogLevel> CategoryLevelsGstreamer;

        // Log verbosity level for Gstreamer.
        [JsonConverter(typeof(StringEnumConverter))]
        public LogLevel LevelGstreamer = LogLevel.Error;

        /// <summary>
        /// Same as a new instance except that Level is Warning; LevelGstreamer stays Error and no
        /// category overrides are set.
        /// </summary>
        public static AppenderConfig Default()
        {
            return new AppenderConfig()
            {
                Level = LogLevel.Warning
            };
        }

        /// <summary>
        /// Returns a new dictionary on each call that lowers every listed Gstreamer category to
        /// Error, so callers may edit it without affecting other configs.
        /// </summary>
        public static Dictionary<string, LogLevel> GstreamerLogspamWarningFilter()
        {
            // Gstreamer debug categories are listed here:
            // https://gstreamer.freedesktop.org/documentation/tutorials/basic/debugging-tools.html#basic-debugging
            return new Dictionary<string, LogLevel>
            {
                { "aggregator",         LogLevel.Error },
                { "audio-resampler",    LogLevel.Error },
                { "basesrc",            LogLevel.Error },
                { "bin",                LogLevel.Error },
                { "collectpads",        LogLevel.Error },
                { "default",            LogLevel.Error },
                { "discoverer",         LogLevel.Error },
                { "ges-asset",          LogLevel.Error },
                { "GST_PADS",           LogLevel.Error },
                { "GST_PLUGIN_LOADING", LogLevel.Error },
                { "qtdemux",            LogLevel.Error },
                { "splitmuxsink",       LogLevel.Error },
                { "video-scaler",       LogLevel.Error },
                { "videodecoder",       LogLevel.Error },
            };
        }
    }
}

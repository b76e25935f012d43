using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using Talmevel.Common.Media;
using Talmevel.Log.Application;

namespace Talmevel.Media.Composition.MediaImport
{
    /// <summary>
    /// Configuration of the media import fastpath detector
    /// </summary>
    [Serializable]
    public class MediaImportFastpathConfiguration
    {
        /// <summary>
        /// Creates a new media import fastpath configuration with default values
        /// </summary>
        public MediaImportFastpathConfiguration()
        {
            // Sets every property to its [DefaultValue] through the component model, so a new
            // instance already carries the fastpath defaults, e.g. AudioCodecs = { "aac" } and
            // VideoLevelMin = 30.
            foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(this))
            {
                prop.ResetValue(this);
            }
        }

        /// <summary>
        /// Try to load the given json. Returns false if unsuccessful (e.g. because there is no valid json). If unsuccessful, mediaImportFastpathConfiguration is set to null.
        /// </summary>
        public static bool TryLoadFromJson(string json, out MediaImportFastpathConfiguration mediaImportFastpathConfiguration)
        {
            bool success = false;
            // The out value starts as null so every failing path, blank input included, hands back
            // null together with false.
            mediaImportFastpathConfiguration = null;
            // Null, empty or whitespace-only input returns false without logging; only parse
            // failures reach the logger.
            if (!String.IsNullOrWhiteSpace(json))
            {
                try
                {
                    // Json.NET runs the public constructor first, which fills the defaults, and
                    // Populate also applies [DefaultValue] to members absent from the JSON. An
                    // override document therefore needs only the keys it changes, e.g.
                    // {"MaxWidth":3840} keeps every other default.
                    mediaImportFastpathConfiguration = JsonConvert.DeserializeObject<MediaImportFastpathConfiguration>(json, new JsonSerializerSettings { DefaultValueHandling = DefaultValueHandling.Populate });
                    success = true;
                }
                catch (Exception ex)
                {
                    // Any deserialization failure is logged and swallowed; the caller gets false
                    // and a null configuration rather than an exception.
                    ApplicationLogger.LogSafe(EventDefinition.MediaImportFastpathDetector_FastpathConfigurationOverrideFailed, ex);
                }
            }

            return success;
        }

        /// <summary>
        /// Get(calculate) a set of audio codec ids by matching a given set of audio codec strings
        /// </summary>
        public IEnumerable<Guid> AudioCodecIds()
        {
            // Strings the parser cannot map leave codecId null and are skipped silently, so an
            // unknown codec name narrows the accepted set instead of failing. The set collapses
            // strings that parse to the same id.
            HashSet<Guid> codecIds = new HashSet<Guid>();
            // AudioCodecs must not be null, since iterating a null array throws
            // NullReferenceException; an empty array yields an empty set.
            foreach (var codecString in this.AudioCodecs)
            {
                CodecParser.TryParseAudioCodecId(codecString, out Guid? codecId);
                if (codecId != null)
                {
                    codecIds.Add(codecId.Value);
                }
            }

            return codecIds;
        }

        /// <summary>
        /// Get all video codec fourCCs matching a set of video codec strings
        /// </summary>
        public IEnumerable<uint> VideoCodecFourCCs()
        {
            // Same rule as AudioCodecIds: unparseable video codec strings are dropped and
            // duplicate FourCCs appear once.
            HashSet<uint> codecIds = new HashSet<uint>();
            foreach (var codecString in this.VideoCodecs)
            {
                CodecParser.TryParseVideoCodecFourCC(codecString, out uint? codecId);
                if (codecId != null)
                {
                    codecIds.Add(codecId.Value);
                }
            }

            return codecIds;
        }

        /// <summary>
        /// Get all video profiles from a set of profile strings
        /// </summary>
        public IEnumerable<VideoCodecProfile> VideoCodecProfiles()
        {
            // The defaults list both numeric and named profile tags, e.g. "66" and "baseline"; the
            // set keeps one entry when they parse to the same profile. Tags that parse to Unknown
            // are dropped.
            HashSet<VideoCodecProfile> profiles = new HashSet<VideoCodecProfile>();
            foreach (var tag in this.VideoProfiles)
            {
                CodecTypeParser.TryParseVideoProfile(tag, out VideoCodecProfile codecId);
                if (codecId != VideoCodecProfile.Unknown)
                {
                    profiles.Add(codecId);
                }
            }

            return profiles;
        }

        /// <summary>
        /// Get all video levels within the min/max values
        /// </summary>
        public IEnumerable<VideoCodecLevel> VideoCodecLevels()
        {
            HashSet<VideoCodecLevel> levels = new HashSet<VideoCodecLevel>();
            // Levels are drawn from the VideoCodecLevel enum itself: every member whose integer
            // value lies in the configured range is included.
            foreach (var level in (VideoCodecLevel[])Enum.GetValues(typeof(VideoCodecLevel)))
            {
                int levelId = (int)level;
                // Both bounds are inclusive: with the defaults 30 and 51, members valued 30 and 51
                // are both in the set. A minimum above the maximum gives an empty set.
                if (this.VideoLevelMin <= levelId && levelId <= this.VideoLevelMax)
                {
                    levels.Add(level);
                }
            }
            return levels;
        }

        //
        // Properties
        //
        #region Audio Codec Descriptors

        /// <summary>
        /// Gets or sets the audio codec.
        /// </summary>
        /// <value>
        /// The audio codec.
        /// </value>
        [DefaultValue(new string[] { "aac" })]
        [DataMember]
        public String[] AudioCodecs { get; set; }


        /// <summary>
        /// Gets or sets the audio sample rates.
        /// </summary>
        /// <value>
        /// The audio sample rates.
        /// </value>
        [DefaultValue(new uint[] { 16000, 32000, 44100, 48000 })]
        [DataMember]
        public uint[] AudioSampleRates { get; set; }

        /// <summary>
        /// Gets or sets the audio channel min.
        /// </summary>
        /// <value>
        /// The audio channel min.
        /// </value>
        [DefaultValue(1)]
        [DataMember]
        public int AudioChannelMin { get; set; }

        /// <summary>
        /// Gets or sets the audio channel max.
        /// </summary>
        /// <value>
        /// The audio channel max.
        /// </value>
        [DefaultValue(2)]
        [DataMember]
        public int AudioChannelMax { get; set; }

        /// <summary>
        /// Gets or sets the maximum audio frame gap.
        /// </summary>
        /// <value>
        /// The maximum audio frame gap.
        /// </value>
        [DefaultValue(0.50f)]
        [DataMember]
        public float MaxAudioFrameGap { get; set; }

        /// <summary>
        /// Gets or sets the maximum delay before the first frame.
        /// </summary>
        /// <value>
        /// The maximum audio first frame delay.
        /// </value>
        [DefaultValue(0.25f)]
        [DataMember]
        public float MaxAudioFirstFrameDelay { get; set; }

        /// <summary>
        /// Gets or sets the maximum audio bitrate.
        /// </summary>
        /// <value>
        /// The maximum audio bitrate.
        /// </value>
        [DefaultValue(262144)]
        [DataMember]
        public float MaxAudioBitrate { get; set; }
        #endregion

        #region Video Codec Descriptors

        /// <summary>
        /// Gets or sets the video codec.
        /// </summary>
        /// <value>
        /// The video codec.
        /// </value>
        [DefaultValue(new string[] { "h264" })]
        [DataMember]
        public String[] VideoCodecs { get; set; }

        /// <summary>
        /// Gets or sets the video profiles.
        /// </summary>
        /// <value>
        /// The video profiles.
        /// </value>
        [DefaultValue(new string[] { "66", "baseline", "578", "constrained baseline", "77", "main", "100", "high" })]
        [DataMember]
        public string[] VideoProfiles { get; set; }

        /// <summary>
        /// Gets or sets the video levels.
        /// </summary>
        /// <value>
        /// The video levels.
        /// </value>
        [DefaultValue(new string[] { "" })]
        [DataMember]
        public string[] VideoLevels { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the video level minimum.
        /// </summary>
        /// <value>
        /// The video level minimum.
        /// </value>
        [DefaultValue(30)]
        [DataMember]
        public int VideoLevelMin { get; set; }

        /// <summary>
        /// Gets or sets the video level maximum.
        /// </summary>
        /// <value>
        /// The video level maximum.
        /// </value>
        [DefaultValue(51)]
        [DataMember]
        public int VideoLevelMax { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [b frames allowed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [b frames allowed]; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(false)]
        [DataMember]
        public bool BFramesAllowed { get; set; }

        /// <summary>
        /// Gets or sets the minimum width.
        /// </summary>
        /// <value>
        /// The minimum width.
        /// </value>
        [DefaultValue(2)]
        [DataMember]
        public int MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the maximum width.
        /// </summary>
        /// <value>
        /// The maximum width.
        /// </value>
        [DefaultValue(1920)]
        [DataMember]
        public int MaxWidth { get; set; }

        /// <summary>
        /// Gets or sets the minimum height.
        /// </summary>
        /// <value>
        /// The minimum height.
        /// </value>
        [DefaultValue(2)]
        [DataMember]
        public int MinHeight { get; set; }

        /// <summary>
        /// Gets or sets the maximum height.
        /// </summary>
        /// <value>
        /// The maximum height.
        /// </value>
        [DefaultValue(1200)]
        [DataMember]
        public int MaxHeight { get; set; }

        /// <summary>
        /// Gets or sets the minimum framerate.
        /// </summary>
        /// <value>
        /// The minimum framerate.
        /// </value>
        [DefaultValue(.5)]
        [DataMember]
        public double MinFramerate { get; set; }

        /// <summary>
        /// Gets or sets the maximum frame rate.
        /// </summary>
        /// <value>
        /// The maximum frame rate.
        /// </value>
        [DefaultValue(60d)]
        [DataMember]
        public double MaxFrameRate { get; set; }

        /// <summary>
        /// Gets or sets the minimum keyframe interval.
        /// </summary>
        /// <value>
        /// The minimum keyframe interval.
        /// </value>
        [DefaultValue(0)]
        [DataMember]
        public float MinKeyframeInterval { get; set; }

        /// <summary>
        /// Gets or sets the maximum keyframe interval.
        /// </summary>
        /// <value>
        /// The maximum keyframe interval.
        /// </value>
        [DefaultValue(6.5f)]
        [DataMember]
        public float MaxKeyframeInterval { get; set; }

        /// <summary>
        /// Gets or sets the maximum video frame gap.
        /// </summary>
        /// <value>
        /// The maximum video frame gap.
        /// </value>
        [DefaultValue(2.0f)]
        [DataMember]
        public float MaxVideoFrameGap { get; set; }

        /// <summary>
        /// Gets or sets the maximum delay before the first frame.
        /// </summary>
        /// <value>
        /// The maximum video first frame delay.
        /// </value>
        [DefaultValue(0.25f)]
        [DataMember]
        public float MaxVideoFirstFrameDelay { get; set; }

        /// <summary>
        /// Gets or sets the maximum video bitrate.
        /// </summary>
        /// <value>
        /// The maximum video bitrate.
        /// </value>
        [DefaultValue(8388608)]
        [DataMember]
        public int MaxVideoBitrate { get; set; }
    }
}

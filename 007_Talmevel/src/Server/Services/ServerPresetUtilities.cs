/*
 * Defines recorder configuration contracts and the conversions between them. ServerPreset holds
 * capture switches, folder assignment and default primary and secondary quality ranges, with value
 * equality over most of them. RecordingQualitySettings is a value-type bundle of current and
 * maximum bitrate, framerate, pixel count and MBR counts; RecordingMediaSettings pairs a media
 * type with primary and secondary settings and can be built from a RemoteRecorderMediaSetting or
 * downgraded by a capability mask. SimpleRecorderMediaSettings turns a RecordingMediaSettings into
 * level numbers, resolution names and an optimization label by matching it against the
 * RecordingQualityConstants levels.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Shared;
using Talmevel.Data;
using Talmevel.Data.Core.Models;

namespace Talmevel.Server.Services
{
    [Serializable]
    [DataContract]
    public class ServerPreset
    {
		/// <summary>
		/// Field initializers set the defaults only for a preset built with new; a serializer that
		/// skips constructors, as DataContractSerializer does, leaves members missing from the
		/// payload at false, zero or null instead.
		/// </summary>
		[DataMember]
		public bool AllowPrimaryStream = true;

		[DataMember]
		public bool AllowModification = true;

		[DataMember]
		public ServerPresetDeviceType DeviceType;

		[DataMember]
		public bool CaptureScreen = true;

		[DataMember]
		public bool CapturePPT = true;

		[DataMember]
		public bool CaptureSystemAudio = false;

		[DataMember]
		public Guid SessionGroupID = Guid.Empty;

		[DataMember]
		public string SessionGroupLabel = string.Empty;

		/// <summary>
		/// Current primary values default to the 576p30 level and each maximum to the 1080p30
		/// level, so a fresh preset allows the range between them; MBRCountDefault is fixed at 3
		/// rather than taken from a level.
		/// </summary>
		[DataMember]
		public RecordingQualitySettings PrimarySettings = new RecordingQualitySettings
		{
			AudioBitrate = RecordingQualityConstants.Primary576p30.BitrateAudio,
			MaxAudioBitrate = RecordingQualityConstants.Primary1080p30.BitrateAudio,
			VideoBitrate = RecordingQualityConstants.Primary576p30.BitrateVideo,
			MaxVideoBitrate = RecordingQualityConstants.Primary1080p30.BitrateVideo,
			PixelCount = (int)RecordingQualityConstants.Primary576p30.Resolution,
			MaxPixelCount = (int)RecordingQualityConstants.Primary1080p30.Resolution,
			Framerate = RecordingQualityConstants.Primary576p30.FrameRate,
			MaxFramerate = RecordingQualityConstants.Primary1080p30.FrameRate,
            MBRCount = RecordingQualityConstants.Primary576p30.MBRCount,
            MBRCountDefault = 3
		};

		/// <summary>
		/// The secondary stream defaults to no audio, with both audio bitrates 0. Each maximum is
		/// the larger of the 1080p15 and 1024p30 values taken field by field, so max bitrate, pixel
		/// count and framerate can each come from a different level. The current pixel count comes
		/// from 1080p15, while the current bitrate, framerate and MBR count come from 1024p4.
		/// </summary>
		[DataMember]
		public RecordingQualitySettings SecondarySettings = new RecordingQualitySettings
		{
			AudioBitrate = 0,
			MaxAudioBitrate = 0,
			VideoBitrate = RecordingQualityConstants.Secondary1024p4.BitrateVideo,
			MaxVideoBitrate = Math.Max(RecordingQualityConstants.Secondary1080p15.BitrateVideo, RecordingQualityConstants.Secondary1024p30.BitrateVideo),
			PixelCount = (int)RecordingQualityConstants.Secondary1080p15.Resolution,
			MaxPixelCount = Math.Max((int)RecordingQualityConstants.Secondary1080p15.Resolution, (int)RecordingQualityConstants.Secondary1024p30.Resolution),
			Framerate = RecordingQualityConstants.Secondary1024p4.FrameRate,
			MaxFramerate = Math.Max(RecordingQualityConstants.Secondary1080p15.FrameRate, RecordingQualityConstants.Secondary1024p30.FrameRate),
            MBRCount = RecordingQualityConstants.Secondary1024p4.MBRCount,
            MBRCountDefault = 3
		};

		public override bool Equals(object obj)
		{
			// object.Equals is reference equality here, so the same instance returns true at once.
			if (base.Equals(obj))
				return true;

			bool result = false;
			// A null argument or a non-ServerPreset argument fails the is test and leaves result
			// false.
			if (obj is ServerPreset)
			{
				ServerPreset other = obj as ServerPreset;
				// CaptureSystemAudio is not compared, so two presets that differ only there are
				// equal. SessionGroupLabel uses string equality, so a null label, as
				// ClearFolderInfo leaves it, does not equal the string.Empty that a new preset
				// starts with. The quality settings are structs, so their Equals compares all ten
				// int fields.
				if (other.AllowPrimaryStream == this.AllowPrimaryStream &&
					other.AllowModification == this.AllowModification &&
					other.DeviceType == this.DeviceType &&
					other.CaptureScreen == this.CaptureScreen &&
					other.CapturePPT == this.CapturePPT &&
					other.SessionGroupID == this.SessionGroupID &&
					other.SessionGroupLabel == this.SessionGroupLabel &&
					other.PrimarySettings.Equals(this.PrimarySettings) &&
					other.SecondarySettings.Equals(this.SecondarySettings))
					result = true;
			}
			return result;
		}

		/// <summary>
		/// Hashes only four members that Equals also compares, so equal presets always get equal
		/// hashes. All members are mutable, so a preset changed after it is added to a hashed
		/// collection may not be found there again.
		/// </summary>
		public override int GetHashCode()
		{
			return AllowPrimaryStream.GetHashCode() ^ SessionGroupID.GetHashCode() ^ AllowModification.GetHashCode() ^ DeviceType.GetHashCode();
		}

		/// <summary>
		/// Null-tolerant comparison: two nulls or the same instance are equal, exactly one null is
		/// not, and otherwise the instance Equals decides. Calls with two ServerPreset arguments
		/// bind to this overload rather than object.Equals(object, object).
		/// </summary>
		public static bool Equals(ServerPreset preset1, ServerPreset preset2)
		{
			bool equals;
			if (ReferenceEquals(preset1, preset2))
				equals = true;
			else if (preset1 != null && preset2 != null)
				equals = preset1.Equals(preset2);
			else
				equals = false;
			return equals;
		}

        /// <summary>
        /// Detaches the preset from its session group. The label becomes null, not the string.Empty
        /// default, which changes the result of Equals against a fresh preset.
        /// </summary>
        public void ClearFolderInfo()
        {
            this.SessionGroupID = Guid.Empty;
            this.SessionGroupLabel = null;
        }
    }

    /// <summary>
    /// A struct, so assigning it to a variable or passing it to a method copies all ten values, and
    /// changing the copy leaves the source unchanged.
    /// </summary>
    [Serializable]
    [DataContract]
    public struct RecordingQualitySettings
    {
        /// <summary>
        /// Current bitrates, pixel count, framerate and MBR count come from the level, while every
        /// maximum and MBRCountDefault are zero. The this() call zeroes all fields first, so the
        /// struct is fully assigned before members are set one by one.
        /// </summary>
        public RecordingQualitySettings(RecordingQualityLevel quality)
            : this()
        {
            AudioBitrate = quality.BitrateAudio;
            VideoBitrate = quality.BitrateVideo;
            PixelCount = (int)quality.Resolution;
            Framerate = quality.FrameRate;
            MaxVideoBitrate = 0;
            MaxAudioBitrate = 0;
            MaxFramerate = 0;
            MaxPixelCount = 0;
            MBRCount = quality.MBRCount;
            MBRCountDefault = 0;
        }

        [DataMember]
        public int VideoBitrate;
        [DataMember]
        public int MaxVideoBitrate;

        [DataMember]
        public int AudioBitrate;
        [DataMember]
        public int MaxAudioBitrate;

        [DataMember]
        public int Framerate;
        [DataMember]
        public int MaxFramerate;

        [DataMember]
        public int PixelCount;
        [DataMember]
        public int MaxPixelCount;

        [DataMember]
        public int MBRCount;
        [DataMember]
        public int MBRCountDefault;
    }

    [Serializable]
    [DataContract]
    public class RecordingMediaSettings
    {
        [DataMember]
        public MediaFileType MediaFileType;
        [DataMember]
        public RecordingQualitySettings PrimaryQualitySettings;
        [DataMember]
        public RecordingQualitySettings SecondaryQualitySettings;

        /// <summary>
        /// Downgrades MP4H264 to MP4 when the capabilities value has bit 8 clear; any other media
        /// type, or a set bit, leaves the settings unchanged. For example, capabilities 7 gives 7
        /// &amp; 8 = 0 and MP4H264 becomes MP4, while 12 gives 12 &amp; 8 = 8 and nothing changes.
        /// </summary>
        public void Sanitize(uint capabilities)
        {
            if ((capabilities & 8u) == 0 &&
                MediaFileType == MediaFileType.MP4H264)
            {
                MediaFileType = MediaFileType.MP4;
            }
        }

        /// <summary>
        /// Copies only the current audio bitrate, framerate, pixel count, video bitrate and MBR
        /// count for each stream; the maximum fields and MBRCountDefault stay zero. A null argument
        /// throws NullReferenceException on the first read.
        /// </summary>
        public static RecordingMediaSettings FromRemoteRecorderMediaSettings(RemoteRecorderMediaSetting rrMediaSettings)
        {
            return new RecordingMediaSettings
            {
                MediaFileType = rrMediaSettings.MediaFileType,
                PrimaryQualitySettings = new RecordingQualitySettings
                {
                    AudioBitrate = rrMediaSettings.PrimaryAudioBitrate,
                    Framerate = rrMediaSettings.PrimaryFramerate,
                    PixelCount = rrMediaSettings.PrimaryPixelCount,
                    VideoBitrate = rrMediaSettings.PrimaryVideoBitrate,
                    MBRCount = rrMediaSettings.PrimaryMBRCount
                },
                SecondaryQualitySettings = new RecordingQualitySettings
                {
                    AudioBitrate = rrMediaSettings.SecondaryAudioBitrate,
                    Framerate = rrMediaSettings.SecondaryFramerate,
                    PixelCount = rrMediaSettings.SecondaryPixelCount,
                    VideoBitrate = rrMediaSettings.SecondaryVideoBitrate,
                    MBRCount = rrMediaSettings.SecondaryMBRCount
                }
            };
        }
    }

    [Serializable]
    [DataContract]
    public class SimpleRecorderMediaSettings
    {
        [DataMember]
        public int PrimaryVideoQualityLevel { get; set; }

        [DataMember]
        public int SecondaryVideoQualityLevel { get; set; }

        [DataMember]
        public string PrimaryResolutionName { get; set; }

        [DataMember]
        public string SecondaryResolutionName { get; set; }

        [DataMember]
        public string MediaType { get; set; }

        [DataMember]
        public string OptimizedFor { get; set; }

        [DataMember]
        public bool Incompatible { get; set; }

        [DataMember]
        public bool IsEpiphan { get; set; }

        [DataMember]
        public bool SupportsMP4 { get; set; }

        [DataMember]
        public bool SupportsWMV { get; set; }

        [DataMember]
        public bool Supports1080p { get; set; }

        [DataMember]
        public RecordingMediaSettings RecordingMediaSettings { get; set; }

        [DataMember]
        public string StartDate { get; set; }

        /// <summary>
        /// Tests the primary settings, then the secondary settings, against fixed ordered lists of
        /// known levels and takes the first exact match on audio bitrate, pixel count, video
        /// bitrate and framerate; maximum fields and MBR counts play no part. An unmatched stream
        /// keeps level 0 and gets a fallback name below. A null argument throws on the first line.
        /// </summary>
        protected SimpleRecorderMediaSettings(RecordingMediaSettings recordingMediaSetting)
        {
            // MediaType holds the enum member's name as text, not its number.
            MediaType = recordingMediaSetting.MediaFileType.ToString();
            if (CompareRecordingLevels(RecordingQualityConstants.Primary240p30, recordingMediaSetting.PrimaryQualitySettings))
            {
                PrimaryVideoQualityLevel = (int)RecorderLogic.PrimaryStreamMediaQuality.Quality240p;
                PrimaryResolutionName = RecordingQualityConstants.Primary240p30.ResolutionName;
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Primary576p30, recordingMediaSetting.PrimaryQualitySettings))
            {
                PrimaryVideoQualityLevel = (int)RecorderLogic.PrimaryStreamMediaQuality.Quality576p;
                PrimaryResolutionName = RecordingQualityConstants.Primary576p30.ResolutionName;
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Primary600p30, recordingMediaSetting.PrimaryQualitySettings))
            {
                PrimaryVideoQualityLevel = (int)RecorderLogic.PrimaryStreamMediaQuality.Quality600p;
                PrimaryResolutionName = RecordingQualityConstants.Primary600p30.ResolutionName;
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Primary720p30, recordingMediaSetting.PrimaryQualitySettings))
            {
                PrimaryVideoQualityLevel = (int)RecorderLogic.PrimaryStreamMediaQuality.Quality720p;
                PrimaryResolutionName = RecordingQualityConstants.Primary720p30.ResolutionName;
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Primary1080p30, recordingMediaSetting.PrimaryQualitySettings))
            {
                PrimaryVideoQualityLevel = (int)RecorderLogic.PrimaryStreamMediaQuality.Quality1080p;
                PrimaryResolutionName = RecordingQualityConstants.Primary1080p30.ResolutionName;
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Primary1080p60, recordingMediaSetting.PrimaryQualitySettings))
            {
                PrimaryVideoQualityLevel = (int)RecorderLogic.PrimaryStreamMediaQuality.Quality1080p60;
                PrimaryResolutionName = RecordingQualityConstants.Primary1080p60.ResolutionName;
            }

            // Secondary levels up to 1024p30 are labelled motion and the 1024p4 to 1080p15 levels
            // readability; a 1080p30 match sets no label and leaves OptimizedFor null.
            if (CompareRecordingLevels(RecordingQualityConstants.Secondary480p15, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality480p;
                SecondaryResolutionName = RecordingQualityConstants.Secondary480p15.ResolutionName;
                OptimizedFor = "motion";
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Secondary640p15, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality640p;
                SecondaryResolutionName = RecordingQualityConstants.Secondary640p15.ResolutionName;
                OptimizedFor = "motion";
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Secondary720p30, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality720p;
                SecondaryResolutionName = RecordingQualityConstants.Secondary720p30.ResolutionName;
                OptimizedFor = "motion";
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Secondary1024p30, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality1024p;
                SecondaryResolutionName = RecordingQualityConstants.Secondary1024p30.ResolutionName;
                OptimizedFor = "motion";
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Secondary1024p4, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality1024p4;
                SecondaryResolutionName = RecordingQualityConstants.Secondary1024p4.ResolutionName;
                OptimizedFor = "readability";
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Secondary1024p8, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality1024p8;
                SecondaryResolutionName = RecordingQualityConstants.Secondary1024p8.ResolutionName;
                OptimizedFor = "readability";
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Secondary1024p12, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality1024p12;
                SecondaryResolutionName = RecordingQualityConstants.Secondary1024p12.ResolutionName;
                OptimizedFor = "readability";
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Secondary1080p15, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality1080p15;
                SecondaryResolutionName = RecordingQualityConstants.Secondary1080p15.ResolutionName;
                OptimizedFor = "readability";
            }
            else if (CompareRecordingLevels(RecordingQualityConstants.Secondary1080p30, recordingMediaSetting.SecondaryQualitySettings))
            {
                SecondaryVideoQualityLevel = (int)RecorderLogic.SecondaryStreamMediaQuality.Quality1080p30;
                SecondaryResolutionName = RecordingQualityConstants.Secondary1080p30.ResolutionName;
            }

            // The settings object is a class, so this keeps a reference to the caller's instance,
            // and later changes to it show through here.
            this.RecordingMediaSettings = recordingMediaSetting;

            // Fallback for an unmatched primary stream: the name becomes the raw pixel count, so
            // 921600 gives "921600".
            if (string.IsNullOrEmpty(PrimaryResolutionName))
            {
                PrimaryResolutionName = this.RecordingMediaSettings.PrimaryQualitySettings.PixelCount.ToString();
            }

            // An unmatched secondary stream also gets its label from framerate: above 15 is
            // motion, so 30 gives motion while 15 or 4 gives readability. This check runs only
            // when no known level matched.
            if (string.IsNullOrEmpty(SecondaryResolutionName))
            {
                SecondaryResolutionName = this.RecordingMediaSettings.SecondaryQualitySettings.PixelCount.ToString();

                if (this.RecordingMediaSettings.SecondaryQualitySettings.Framerate > 15)
                {
                    OptimizedFor = "motion";
                }
                else
                {
                    OptimizedFor = "readability";
                }
            }
        }

        public SimpleRecorderMediaSettings() { }

        /// <summary>
        /// Both public constructors run the matching logic above and then record compatibility
        /// flags; each sets IsEpiphan to false.
        /// </summary>
        public SimpleRecorderMediaSettings(RecordingMediaSettings recordingMediaSetting, bool incompatible, bool supportsMP4, bool supportsWMV, bool supports1080p)
            : this(recordingMediaSetting)
        {
            Incompatible = incompatible;
            IsEpiphan = false;
            SupportsMP4 = supportsMP4;
            SupportsWMV = supportsWMV;
            Supports1080p = supports1080p;
        }

        /// <summary>
        /// The supports1080p60HD argument fills Supports1080p, and StartDate is the double
        /// formatted by double.ToString under the current culture.
        /// </summary>
        public SimpleRecorderMediaSettings(RecordingMediaSettings recordingMediaSetting, bool incompatible, bool supportsMP4, bool supportsWMV, bool supports1080p60HD, double startDate)
            : this(recordingMediaSetting)
        {
            Incompatible = incompatible;
            IsEpiphan = false;
            SupportsMP4 = supportsMP4;
            SupportsWMV = supportsWMV;
            Supports1080p = supports1080p60HD;
            StartDate = startDate.ToString();
        }

        /// <summary>
        /// All four values must match exactly; Resolution is cast to int to compare it with
        /// PixelCount.
        /// </summary>
        private bool CompareRecordingLevels(RecordingQualityLevel qualityLevel, RecordingQualitySettings settings)
        {
            return (qualityLevel.BitrateAudio == settings.AudioBitrate
                && (int)qualityLevel.Resolution == settings.PixelCount
                && qualityLevel.BitrateVideo == settings.VideoBitrate
                && qualityLevel.FrameRate == settings.Framerate);
        }
    }

    /// <summary>
    /// Bundles a user ID with that user's server preset and the default and sandbox folder IDs and
    /// names; DeleteAfterUploadDelay is null when no delay is given.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExtendedLoginData
    {
        [DataMember]
        public Guid UserID { get; set; }

        [DataMember]
        public ServerPreset ServerPreset { get; set; }

        [DataMember]
        public Guid DefaultFolderId { get; set; }

        [DataMember]
        public string DefaultFolderName { get; set; }

        [DataMember]
        public Guid SandboxFolderId { get; set; }

        [DataMember]
        public string SandboxFolderName { get; set; }

        [DataMember]
        public TimeSpan? DeleteAfterUploadDelay { get; set; }
    }

    /// <summary>
    /// This Obsolete attribute has no error flag, so code that uses the type still builds, with
    /// warnings.
    /// </summary>
    [DataContract]
    [Obsolete("type has been obsoleted, use MergeTaskState instead")]
    public class MergeWorkerTaskState
    {
        [DataMember]
        public Storage.ContentStore.Common.ContentStoreArgumentsWithoutPassword SourceContentStoreArguments;

        [DataMember]
        public Storage.ContentStore.Common.ContentStoreArgumentsWithoutPassword TargetContentStoreArguments;

        [DataMember]
        public Guid SourceSession { get; set; }

        [DataMember]
        public Guid TargetSession { get; set; }

        [DataMember]
        public string OldPrefix { get; set; }

        [DataMember]
        public string NewPrefix { get; set; }

        [DataMember]
        public bool WebServerHasCopiedFiles { get; set; }

        [DataMember]
        public bool DataServerHasCopiedFiles { get; set; }
    }

    /// <summary>
    /// DeliveryIDs has no initializer, so it is null until it is set.
    /// </summary>
    [DataContract]
    public class ExportSet
    {
        [DataMember]
        public int SessionGroupID { get; set; }

        [DataMember]
        public System.Collections.Generic.List<int> DeliveryIDs { get; set; }
    }
}

using System;
using System.Configuration;
using Talmevel.Media;
using Talmevel.Server.Services;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Whether the recorder rewrites a device's sample times to a steady frame rate.
    /// </summary>
    public enum OverrideFrameTimesOption
    {
        Automatic,
        On,
        Off
    }
}

namespace Talmevel.Recorder.Properties
{
    /// <summary>
    /// The recorder's own settings shared by its windows, devices and upload service: capture quality and
    /// encoding, slide capture, the upload service account and timings, manifest and diagnostics limits. Kept per
    /// user in the recorder's user.config.
    /// </summary>
    public sealed partial class Common : ApplicationSettingsBase
    {
        private static Common defaultInstance = (Common)Synchronized(new Common());

        public static Common Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Quality of the primary stream; the server preset's default until one is chosen.
        /// </summary>
        [UserScopedSetting]
        public RecordingQualitySettings PrimaryQualitySettings
        {
            get { return this["PrimaryQualitySettings"] is RecordingQualitySettings value ? value : new ServerPreset().PrimarySettings; }
            set { this["PrimaryQualitySettings"] = value; }
        }

        /// <summary>
        /// Quality of the secondary streams; the server preset's default until one is chosen.
        /// </summary>
        [UserScopedSetting]
        public RecordingQualitySettings SecondaryQualitySettings
        {
            get { return this["SecondaryQualitySettings"] is RecordingQualitySettings value ? value : new ServerPreset().SecondarySettings; }
            set { this["SecondaryQualitySettings"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool GenerateSlides
        {
            get { return (bool)this["GenerateSlides"]; }
            set { this["GenerateSlides"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool PPTAllowCaptureEventContentOnClient
        {
            get { return (bool)this["PPTAllowCaptureEventContentOnClient"]; }
            set { this["PPTAllowCaptureEventContentOnClient"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("Automatic")]
        public OverrideFrameTimesOption OverrideFrameTimes
        {
            get { return (OverrideFrameTimesOption)this["OverrideFrameTimes"]; }
            set { this["OverrideFrameTimes"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool UseDesktopDuplicationIfAvailable
        {
            get { return (bool)this["UseDesktopDuplicationIfAvailable"]; }
            set { this["UseDesktopDuplicationIfAvailable"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool AllowBannerNotifications
        {
            get { return (bool)this["AllowBannerNotifications"]; }
            set { this["AllowBannerNotifications"] = value; }
        }

        /// <summary>
        /// Seconds of audio one histogram thumbnail covers.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("5")]
        public int AudioThumbnailIntervalSecs
        {
            get { return (int)this["AudioThumbnailIntervalSecs"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("90")]
        public double CPUPercentUsageSustainedForAlert
        {
            get { return (double)this["CPUPercentUsageSustainedForAlert"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool EnableHighCPUAlerts
        {
            get { return (bool)this["EnableHighCPUAlerts"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool DisableMachinePerformanceTracking
        {
            get { return (bool)this["DisableMachinePerformanceTracking"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool DisableSampleTracking
        {
            get { return (bool)this["DisableSampleTracking"]; }
        }

        /// <summary>
        /// How long an uploaded recording marked for deletion stays on disk.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("1.00:00:00")]
        public TimeSpan DeleteAfterUploadDelay
        {
            get { return (TimeSpan)this["DeleteAfterUploadDelay"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool ExperimentBroadcastTestMode
        {
            get { return (bool)this["ExperimentBroadcastTestMode"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool FullyCleanupDeviceBetweenPreviewAndRecording
        {
            get { return (bool)this["FullyCleanupDeviceBetweenPreviewAndRecording"]; }
        }

        /// <summary>
        /// GOP length in 100 ns units (2 s).
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("20000000")]
        public long H264GOPDuration
        {
            get { return (long)this["H264GOPDuration"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("40")]
        public int H264MaxQuantizer
        {
            get { return (int)this["H264MaxQuantizer"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("HighestQuality")]
        public H264EncoderConfigurationSettings PrimaryH264HighestBitrateEncodeQuality
        {
            get { return (H264EncoderConfigurationSettings)this["PrimaryH264HighestBitrateEncodeQuality"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("StandardQuality")]
        public H264EncoderConfigurationSettings PrimaryH264LowerBitrateEncodeQuality
        {
            get { return (H264EncoderConfigurationSettings)this["PrimaryH264LowerBitrateEncodeQuality"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("HighestQuality")]
        public H264EncoderConfigurationSettings SecondaryH264HighestBitrateEncodeQuality
        {
            get { return (H264EncoderConfigurationSettings)this["SecondaryH264HighestBitrateEncodeQuality"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("StandardQuality")]
        public H264EncoderConfigurationSettings SecondaryH264LowerBitrateEncodeQuality
        {
            get { return (H264EncoderConfigurationSettings)this["SecondaryH264LowerBitrateEncodeQuality"]; }
        }

        /// <summary>
        /// Broadcast rendition bitrates; 0 broadcasts every rendition.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("0")]
        public int HLSBroadcastPrimaryTargetBPS
        {
            get { return (int)this["HLSBroadcastPrimaryTargetBPS"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("0")]
        public int HLSBroadcastSecondaryTargetBPS
        {
            get { return (int)this["HLSBroadcastSecondaryTargetBPS"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool MP4Localview
        {
            get { return (bool)this["MP4Localview"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("250000")]
        public int MP4MBRMinimumBPS
        {
            get { return (int)this["MP4MBRMinimumBPS"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("57600")]
        public int MP4MBRMinimumPixels
        {
            get { return (int)this["MP4MBRMinimumPixels"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("2")]
        public double MP4PrimaryMBRResolutionFactor
        {
            get { return (double)this["MP4PrimaryMBRResolutionFactor"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("250000")]
        public int MP4SecondaryMBRMinimumBPS
        {
            get { return (int)this["MP4SecondaryMBRMinimumBPS"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("57600")]
        public int MP4SecondaryMBRMinimumPixels
        {
            get { return (int)this["MP4SecondaryMBRMinimumPixels"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("2")]
        public double MP4SecondaryMBRResolutionFactor
        {
            get { return (double)this["MP4SecondaryMBRResolutionFactor"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("1920")]
        public int MP4MaxWidth
        {
            get { return (int)this["MP4MaxWidth"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("1080")]
        public int MP4MaxHeight
        {
            get { return (int)this["MP4MaxHeight"]; }
        }

        /// <summary>
        /// Below this bitrate a secondary stream is encoded as one rendition.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("1000000")]
        public int MinBitrateForSecondaryMBR
        {
            get { return (int)this["MinBitrateForSecondaryMBR"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool UseNewAvcLookahead
        {
            get { return (bool)this["UseNewAvcLookahead"]; }
        }

        /// <summary>
        /// Frame interval (100 ns units) assumed when a device reports none: 30 fps.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("333333")]
        public long SourceFrameIntervalHNSFallback
        {
            get { return (long)this["SourceFrameIntervalHNSFallback"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool TestSourceFrameIntervalHNSFallback
        {
            get { return (bool)this["TestSourceFrameIntervalHNSFallback"]; }
        }

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool RecheckDeviceConnectedOnStateTransition
        {
            get { return (bool)this["RecheckDeviceConnectedOnStateTransition"]; }
        }

        /// <summary>
        /// How many earlier copies of a recording's manifest are kept.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("5")]
        public int RecordingManifestRolloverCount
        {
            get { return (int)this["RecordingManifestRolloverCount"]; }
        }

        /// <summary>
        /// Driver versions of ATI display adapters known to break the recorder's windows.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue(@"^8\.(2|3|4|5)\d\d\.")]
        public string OldAMDDisplayDriverVersionPattern
        {
            get { return (string)this["OldAMDDisplayDriverVersionPattern"]; }
        }

        /// <summary>
        /// The account the upload service logs in with.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string UploadServiceLogin
        {
            get { return (string)this["UploadServiceLogin"]; }
        }

        /// <summary>
        /// That account's password as the server takes it, encrypted with CryptographyHelpers.Encrypt (the form the
        /// login window sends); the upload service sends it as it is.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string UploadServiceCredential
        {
            get { return (string)this["UploadServiceCredential"]; }
        }

        /// <summary>
        /// How long the upload service waits between passes over the recording folder.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("00:01:00")]
        public TimeSpan UploadServiceSpinRateSlow
        {
            get { return (TimeSpan)this["UploadServiceSpinRateSlow"]; }
        }
    }
}

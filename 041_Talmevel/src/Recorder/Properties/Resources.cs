/*
 * Exposes localized message strings as static properties. Each getter asks ResourceManager for its
 * key in resourceCulture on every access, so a culture change shows on the next read and nothing
 * is cached here. A key that no resource set holds returns null rather than throwing.
 */
namespace Talmevel.Recorder.Properties
{
    /// <summary>
    /// The recorder core library's strings (in the recorder's 008_TalmevelRecorder/src/Properties/Resources.resx).
    /// </summary>
    public partial class Resources
    {
        /// <summary>
        /// The high-CPU notice comes as three separate strings (body, title and link text), so each
        /// can be placed and translated on its own.
        /// </summary>
        public static string Notification_HighCpuUsage => ResourceManager.GetString("Notification_HighCpuUsage", resourceCulture);

        public static string Notification_HighCpuUsageTitle => ResourceManager.GetString("Notification_HighCpuUsageTitle", resourceCulture);

        public static string Notification_HighCpuUsageUrlText => ResourceManager.GetString("Notification_HighCpuUsageUrlText", resourceCulture);

        public static string RecordingInfoExt_ManifestNotWritable => ResourceManager.GetString("RecordingInfoExt_ManifestNotWritable", resourceCulture);

        public static string RecordingRepairer_FailedClassNotRegistered => ResourceManager.GetString("RecordingRepairer_FailedClassNotRegistered", resourceCulture);

        public static string RecordingRepairer_FailedInvalidStream => ResourceManager.GetString("RecordingRepairer_FailedInvalidStream", resourceCulture);

        public static string RecordingRepairer_FailedNoContent => ResourceManager.GetString("RecordingRepairer_FailedNoContent", resourceCulture);

        public static string RecordingRepairer_FailedUnknown => ResourceManager.GetString("RecordingRepairer_FailedUnknown", resourceCulture);

        /// <summary>
        /// The ordinary and the unrecoverable upload errors have separate keys, so the two cases
        /// can be worded differently.
        /// </summary>
        public static string RecordingUploader_UploadError => ResourceManager.GetString("RecordingUploader_UploadError", resourceCulture);

        public static string RecordingUploader_UnrecoverableUploadError => ResourceManager.GetString("RecordingUploader_UnrecoverableUploadError", resourceCulture);

        public static string SessionName_DateTime => ResourceManager.GetString("SessionName_DateTime", resourceCulture);
    }
}

/*
 * Declares the media-detection log events as static EventDefinition fields, ids 5001 to 5008 in
 * declaration order. Each field pairs an id, a message with numbered placeholders and a Severity.
 * Each entry fills {0} with the file or source it is about. The next free id is 5009.
 */
namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Events of 005's media detection (MediaDetector, MediaFileDetector), logged through LoggerLib's Logger.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// 5001 and 5002 are both Verbose, while 5003 reports a failed detection at Error.
        /// </summary>
        public static readonly EventDefinition MediaDetector_TalmevelMediaDetectorStart =
            new EventDefinition(5001, "Detecting the media in {0}.", Severity.Verbose);

        public static readonly EventDefinition MediaDetector_TalmevelMediaDetectorEnd =
            new EventDefinition(5002, "Detected the media in {0}.", Severity.Verbose);

        public static readonly EventDefinition MediaDetector_TalmevelMediaDetectorFailed =
            new EventDefinition(5003, "Detecting the media in {0} failed.", Severity.Error);

        /// <summary>
        /// Of 5004 to 5008, only 5007, for a detection that succeeded, is Info; the others are
        /// Warnings.
        /// </summary>
        public static readonly EventDefinition EncoderPackagerShared_MediaFile_MediaDetectorException =
            new EventDefinition(5004, "The media detector could not read {0}; the file is marked invalid.", Severity.Warning);

        public static readonly EventDefinition EncoderPackagerShared_MediaFile_NoAudioVideo =
            new EventDefinition(5005, "No audio or video track was found in {0}.", Severity.Warning);

        public static readonly EventDefinition EncoderPackagerShared_MediaFile_NoDuration =
            new EventDefinition(5006, "The tracks of {0} have no duration.", Severity.Warning);

        public static readonly EventDefinition EncoderPackagerShared_MediaFile_EndDetection =
            new EventDefinition(5007, "Detection of {0} succeeded.", Severity.Info);

        public static readonly EventDefinition EncoderPackagerShared_MediaFile_MultipleAudioVideoContents =
            new EventDefinition(5008, "{0} holds more than one audio or video track.", Severity.Warning);
    }
}

/*
 * Declares, as static read-only fields of a partial class, the log events raised around the ffmpeg
 * and ffprobe wrappers and the media detectors. Each field binds a numeric id, a message template
 * and a severity into one EventDefinition. Its generic type arguments give the types of the
 * template's numbered placeholders in order, so {0} takes the first type argument. Most events are
 * warnings; only the two total detection failures, 28010 and 28012, are errors.
 */
using Talmevel.Log.Common;

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the ffmpeg and ffprobe wrappers and media detectors (028). Ids 28001..28999.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// The LoggingContext fills {0} at the very start of the text with no separator before
        /// "Measuring", so whatever it renders becomes a prefix of the message.
        /// </summary>
        public static readonly EventDefinition<LoggingContext> HlsProbe_IPhoneBandwidthMeasurementsFailed =
            new EventDefinition<LoggingContext>(28001, "{0}Measuring the HLS bandwidths for iPhone failed; the variants keep their measured bandwidths.", Severity.Warning);
        /// <summary>
        /// The unreadable lines arrive as one string in {0}, placed after a line break so a
        /// multi-line block sits below the headline.
        /// </summary>
        public static readonly EventDefinition<string> FfprobeUtil_YdiffOutput_UnprocessableLines =
            new EventDefinition<string>(28002, "ffprobe printed signal statistics lines that could not be read:\n{0}", Severity.Warning);
        /// <summary>
        /// Takes no arguments; 28004 differs only in naming the standard error handler instead.
        /// </summary>
        public static readonly EventDefinition FfprobeUtil_StdoutHandlerException =
            new EventDefinition(28003, "The handler of ffprobe's standard output threw an exception.", Severity.Warning);
        public static readonly EventDefinition FfprobeUtil_StderrHandlerException =
            new EventDefinition(28004, "The handler of ffprobe's standard error threw an exception.", Severity.Warning);
        /// <summary>
        /// The double in {0} is the rejected framerate estimate and the string in {1} names what it
        /// was estimated for.
        /// </summary>
        public static readonly EventDefinition<double, string> MediaDetector_IntendedFramerateWasNonsense =
            new EventDefinition<double, string>(28005, "The estimated intended framerate {0} of {1} makes no sense; it is not used.", Severity.Warning);
        public static readonly EventDefinition<string> Ffprobe_FailedToParseColonDelimitedFraction =
            new EventDefinition<string>(28006, "ffprobe's value {0} is no colon delimited fraction.", Severity.Warning);
        public static readonly EventDefinition<string> MediaDetector_FailedUnpackFirstAudioFrame =
            new EventDefinition<string>(28007, "Reading the first audio frame of {0} failed.", Severity.Warning);
        public static readonly EventDefinition<string> MediaDetector_FailedUnpackFirstVideoFrame =
            new EventDefinition<string>(28008, "Reading the first video frame of {0} failed.", Severity.Warning);
        public static readonly EventDefinition<string, string> MediaDetector_Detection_UnsetBitrate =
            new EventDefinition<string, string>(28009, "The bitrate of {0} could not be set in detection mode {1}.", Severity.Warning);
        public static readonly EventDefinition<LoggableFileInfo> MediaDetector_DetectionFailed =
            new EventDefinition<LoggableFileInfo>(28010, "Media detection of {0} failed.", Severity.Error);
        /// <summary>
        /// The fallback result fills {0} and the file {1}. This is a Warning because a result was
        /// still found, against an Error in 28012, where the fallback also failed.
        /// </summary>
        public static readonly EventDefinition<string, LoggableFileInfo> MediaDetector_FallbackSucceeded =
            new EventDefinition<string, LoggableFileInfo>(28011, "The fast media detection failed; the fallback detection gave {0} for {1}.", Severity.Warning);
        public static readonly EventDefinition<LoggableFileInfo> MediaDetector_FallbackFailed =
            new EventDefinition<LoggableFileInfo>(28012, "The fast media detection and its fallback both failed for {0}.", Severity.Error);
    }
}

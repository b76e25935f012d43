/*
 * Declares the events the recorder's windows log. There are three Info events for the record and
 * stop commands, a clipboard warning, and configuration events for choosing the recording folder
 * and reading recording folders from the registry.
 */
namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the recorder program (008) that its windows log through the application logger: the recording
    /// window's commands and the configuration window's folder lookups. Ids 8001..8499.
    /// </summary>
    public partial class EventDefinition
    {
        public static readonly EventDefinition Recorder_Recording_RecordingExecuted =
            new EventDefinition(8001, "The record command was executed.", Severity.Info);

        public static readonly EventDefinition Recorder_Recording_StopExecuted =
            new EventDefinition(8002, "The stop command was executed.", Severity.Info);

        /// <summary>
        /// Kept apart from 8002, so a stop by hot key or remote control can be told from a button
        /// press.
        /// </summary>
        public static readonly EventDefinition Recorder_Recording_StopExecuted_NoButton =
            new EventDefinition(8003, "The stop command was executed without its button (hot key or remote control).", Severity.Info);

        public static readonly EventDefinition Recorder_CopyBroadcastUrlFailed =
            new EventDefinition(8004, "The broadcast URL {0} could not be copied to the clipboard.", Severity.Warning);

        /// <summary>
        /// The only Error in this range; the two registry lookups are warnings.
        /// </summary>
        public static readonly EventDefinition Configuration_ChooseRecordingDir_Exception =
            new EventDefinition(8005, "The recording folder could not be chosen.", Severity.Error);

        public static readonly EventDefinition Configuration_GetSkypeFolderFromRegistry =
            new EventDefinition(8006, "The Skype for Business recording folder could not be read from the registry.", Severity.Warning);

        public static readonly EventDefinition Configuration_GetGoToMeetingFolderFromRegistry =
            new EventDefinition(8007, "The GoToMeeting recording folder could not be read from the registry.", Severity.Warning);
    }
}

using System;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;
using System.IO;
using Talmevel.Common;
using Talmevel.LoggerLib;
using Talmevel.Recorder;

namespace Talmevel.EventLogUploader
{
    public class TalmevelEventLogEntry
    {
        private const string LocaleMetaDataFolderName = "LocaleMetaData";
        /// <summary>
        /// Two selects on the Application log within the UTC window {0}–{1}. The first takes the
        /// recorder providers' own events. The second takes Application Error and Application Hang
        /// events whose data names one of the recorder executables.
        /// </summary>
        private const string Query = @"<QueryList>
  <Query Id=""0"">
    <Select Path=""Application"">
      *[System[TimeCreated[@SystemTime &gt;= '{0}' and @SystemTime &lt;= '{1}']]]
      and
      *[System[Provider[@Name = 'TalmevelRecorder' or @Name = 'TalmevelRemoteRecorder']]]
    </Select>
    <Select Path=""Application"">
      *[System[TimeCreated[@SystemTime &gt;= '{0}' and @SystemTime &lt;= '{1}']]]
      and
      *[System[Provider[@Name = 'Application Error' or @Name = 'Application Hang']]]
      and
      *[EventData[Data='Recorder.exe' or Data='RemoteRecorder.exe']]
    </Select>
  </Query></QueryList>";

        public static void GenerateEventLogs(EventLogState eventLogState, string directory)
        {
            try
            {
                //get log file create time because if no recording is generated we will have no times specified
                var logFileCreateTime = DateTime.MinValue;
                try
                {
                    var preLogFileInfo = new System.IO.FileInfo(eventLogState.FilePath);
                    if (preLogFileInfo != null)
                    {
                        logFileCreateTime = preLogFileInfo.CreationTime;
                    }
                }
                catch (Exception e)
                {
                    // If this fails, the creation time stays at DateTime.MinValue and the end-time
                    // choice below never picks it.
                    Logger.LogSafe(EventDefinition.TalmevelEventLogEntry_GenerateEventLogs_FileInfo_Exception, eventLogState?.RecordingId ?? Guid.Empty, eventLogState?.SessionId ?? Guid.Empty, e);
                }

                //recording may not exist use log file create time in this case
                var tempEndTime = (logFileCreateTime > eventLogState.RecordingStartTime) ? logFileCreateTime :
                    ((eventLogState.RecordingEndTime > eventLogState.RecordingStartTime) ? (eventLogState.RecordingEndTime + Talmevel.EventLogUploader.Properties.Settings.Default.EventLogEndBuffer) : DateTime.Now);

                // limit the exported time range
                var tempStartTime = (eventLogState.RecordingStartTime - Talmevel.EventLogUploader.Properties.Settings.Default.EventLogStartBuffer);
                // The end time is the state file's creation time if that is after recording start;
                // otherwise recording end plus EventLogEndBuffer (default 5 min) if end is after
                // start; otherwise now. The start is recording start minus EventLogStartBuffer
                // (default 1 h). Example: a recording starting at 10:00 gives a window from 09:00,
                // capped at 7 days 2 hours later.
                if ((tempEndTime - tempStartTime) > Talmevel.EventLogUploader.Properties.Settings.Default.EventLogMaxTime)
                {
                    tempEndTime = tempStartTime + Talmevel.EventLogUploader.Properties.Settings.Default.EventLogMaxTime;
                }

                //EventLog-{recordingid}
                var outputFilename = Win32.PathCombine(new[] { directory, $"EventLog-{eventLogState.RecordingId}.evtx" });
                // The round-trip "o" format after ToUniversalTime ends in Z, which the query's
                // SystemTime comparison expects.
                var query = string.Format(Query
                    , tempStartTime.ToUniversalTime().ToString("o") //make the UTC timezone explicit
                    , tempEndTime.ToUniversalTime().ToString("o"));//make the UTC timezone explicit

                //query the event log
                ExportApplicationLog(query, outputFilename);

                // The export also writes a LocaleMetaData subfolder; it is removed so that only
                // the .evtx file ends up in the zip.
                var localeMetaDataPath = Path.Combine(directory, LocaleMetaDataFolderName);
                if (Directory.Exists(localeMetaDataPath))
                    Directory.Delete(localeMetaDataPath, true);
            }
            catch (Exception e)
            {
                // Errors are logged but not rethrown, so the caller goes on to zip the session
                // folder as it is.
                Logger.LogSafe(EventDefinition.TalmevelEventLogEntry_GenerateEventLogs_Exception, eventLogState?.RecordingId ?? Guid.Empty, eventLogState?.SessionId ?? Guid.Empty, e);
            }
        }

        /// <summary>
        /// Exports the Application log's entries that the query selects. The Windows event log API is named only here,
        /// so that where it does not exist (off Windows) this call fails inside GenerateEventLogs' try, which logs it,
        /// rather than GenerateEventLogs itself failing to load.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ExportApplicationLog(string query, string outputFilename)
        {
            var session = new EventLogSession();
            session.ExportLogAndMessages("Application", PathType.LogName, query, outputFilename, false, CultureInfo.InvariantCulture);
        }
    }
}

using System;
using System.IO;
using System.Runtime.Serialization;
using Talmevel.LoggerLib;
using Talmevel.Recorder;
using Talmevel.Shared;

namespace Talmevel.EventLogUploader
{
    /// <summary>
    /// The state file (&lt;recording id&gt;.eventLogState in the event-log folder) of the event logs of one recording on
    /// their way to the server: which recording and session they are for, the site and delivery they go to, the
    /// recording's times (the exported window), the compressed files and how far the uploader got with them.
    /// </summary>
    [DataContract]
    public class EventLogState
    {
        public const string FileExtension = ".eventLogState";

        /// <summary>
        /// The event-log folder is this sub-folder of the recording folder.
        /// </summary>
        private const string EventLogFolderName = "EventLogs";

        private string filePath;

        [DataMember]
        public Guid RecordingId { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        /// <summary>
        /// The session the compressed logs are uploaded to.
        /// </summary>
        [DataMember]
        public Guid? DeliveryID { get; set; }

        /// <summary>
        /// The site the recorder that wrote this state was logged in to.
        /// </summary>
        [DataMember]
        public string TalmevelSiteFQDN { get; set; }

        [DataMember]
        public DateTime RecordingStartTime { get; set; }

        [DataMember]
        public DateTime RecordingEndTime { get; set; }

        [DataMember]
        public EventLogStatus Status { get; set; }

        /// <summary>
        /// Failed attempts of the current step (generating, then uploading).
        /// </summary>
        [DataMember]
        public int AttemptCount { get; set; }

        [DataMember]
        public string ErrorInfo { get; set; }

        /// <summary>
        /// The compressed logs and their upload status.
        /// </summary>
        [DataMember]
        public Talmevel.Recorder.FileInfo[] FileInfos { get; set; }

        /// <summary>
        /// Where this state is kept: the file it was read from, else &lt;recording id&gt;.eventLogState in the event-log folder.
        /// </summary>
        public string FilePath
        {
            get { return filePath ?? Path.Combine(EnsureEventLogFolder() ?? string.Empty, RecordingId + FileExtension); }
            set { filePath = value; }
        }

        /// <summary>
        /// True when the state names a recording, the site it belongs to and the session its logs go to.
        /// </summary>
        public bool IsValid()
        {
            return RecordingId != Guid.Empty && !string.IsNullOrEmpty(TalmevelSiteFQDN) && DeliveryID.HasValue;
        }

        public void Serialize()
        {
            TalmevelSerializer.Serialize(this, FilePath, false);
        }

        /// <summary>
        /// Reads the state file at path into state; false (state unchanged) when it is not there or can't be read.
        /// </summary>
        public static bool TryDeserialize(string path, ref EventLogState state)
        {
            try
            {
                if (File.Exists(path))
                {
                    EventLogState read = TalmevelSerializer.DeserializeFile<EventLogState>(path, false);
                    if (read != null)
                    {
                        read.FilePath = path;
                        state = read;
                        return true;
                    }
                }
            }
            catch (SerializationException)
            {
            }
            catch (System.Xml.XmlException)
            {
            }

            return false;
        }

        /// <summary>
        /// The event-log folder, created if needed; null when it can't be.
        /// </summary>
        public static string EnsureEventLogFolder()
        {
            string folder = Path.Combine(Talmevel.Recorder.Common.GetRecordingFolder(), EventLogFolderName);
            try
            {
                if (!Directory.Exists(folder))
                {
                    Talmevel.Common.Win32.CreateDirectory(folder);
                }
            }
            catch (Exception e)
            {
                Logger.LogSafe(Talmevel.LoggerLib.EventDefinition.EventLogState_EnsureEventLogFolder_Exception, folder, e);
                folder = null;
            }

            return folder;
        }

        /// <summary>
        /// The folder the recording's logs are exported to before they are compressed.
        /// </summary>
        public static string GetTempLogFolderPath(Guid recordingId)
        {
            return Path.Combine(EnsureEventLogFolder(), recordingId.ToString());
        }

        /// <summary>
        /// The compressed logs of the recording (beside its export folder).
        /// </summary>
        public static string GetZippedLogFilePath(Guid recordingId)
        {
            return Path.Combine(EnsureEventLogFolder(), $"EventLog-{recordingId}.zip");
        }
    }
}

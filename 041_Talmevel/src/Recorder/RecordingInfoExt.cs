using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Talmevel.Common;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Log.Application;
using Talmevel.Media;
using Talmevel.Recorder.Properties;
using Talmevel.Recorder.Upload;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Types;

namespace Talmevel.Recorder
{
    #region "RecordingInfoExt"

    /// <summary>
    /// Contains persistent information about a recording.
    /// </summary>
    [Serializable()]
    public class RecordingInfoExt : RecordingInfo
    {
        #region "Xml serializer"

        private static XmlSerializer s_Serializer =
            new XmlSerializer(typeof(RecordingInfoExt), new XmlRootAttribute() { ElementName = "RecordingInfo" });

        #endregion

        #region "Constructors"

        /// <summary>
        /// Constructs a new recording info.
        /// </summary>
        public RecordingInfoExt()
        {
            // The directory and manifest path are set from PublicID as it stands now.
            // FirePropertyChanged sets them again whenever PublicID changes.
            UpdateRecordingDir();
            RepairStatus = RecordingRepairStatus.NotRepaired;
            FaultedReason = RecordingFaultedReason.NotFaulted;

            // Default to NullGuid for UserID
            UserID = Guid.Empty;
        }

        #endregion

        /// <summary>
        /// Determines if this recording can be appended to the most recent recording for this user
        /// </summary>
        public bool IsRecoverable(Guid currentUserId, TimeSpan appendToRecordingWindow)
        {
            // Only a recording that faulted on invalid times, already has a server session,
            // belongs to the same user, and started within the window can be appended to.
            return FaultedReason == RecordingFaultedReason.InvalidTimes
                && SessionID != Guid.Empty
                && UserID == currentUserId
                && IsStartTimeValid()
                && DateTime.Now - StartTime < appendToRecordingWindow;
        }

        /// <summary>
        /// Determines wether any data has been recorded (segments indicate previous pauses)
        /// </summary>
        public bool HasBeenRecorded()
        {
            // A recording counts as recorded if it has any trace of use. Open pause segments
            // count, and so does any upload status other than Waiting.
            return (
                (Streams != null && Streams.Any()) ||
                (EventStreams != null && EventStreams.Any()) ||
                (Segments != null && Segments.Any()) ||
                StartTime != DateTime.MinValue ||
                EndTime != DateTime.MinValue ||
                IsFinalized ||
                UploadStatus != RecordingUploadStatus.Waiting);
        }

        #region "Public Properties"

        // Transfer percent
        private double transferPercent;

        [XmlIgnore()]
        public double TransferPercent
        {
            get
            {
                return transferPercent;
            }
            set
            {
                if (transferPercent != value)
                {
                    transferPercent = value;
                    FirePropertyChanged("TransferPercent");
                }
            }
        }

        // Validated percent
        private double validatedPercent;
        
        [XmlIgnore()]
        public double ValidatedPercent { 
            get
            {
                return validatedPercent;
            }
            set
            {
                if (validatedPercent != value)
                {
                    validatedPercent = value;
                    FirePropertyChanged("ValidatedPercent");
                }
            }
        }


        // Deliveries
        private Collection<Object> deliveries = null;

        [XmlIgnore()]
        public Collection<Object> Deliveries
        {
            get
            {
                return deliveries;
            }
            set
            {
                if (deliveries != value)
                {
                    deliveries = value;
                    FirePropertyChanged("Deliveries");
                }
            }
        }

        #endregion

        #region "Protected Methods"

        /// <summary>
        /// Fire a property changed event.
        /// </summary>
        protected override void FirePropertyChanged(string propertyName)
        {

            // Changing the id moves the recording directory and manifest path. Without this, Save
            // would write to the old id's folder.
            if (propertyName == PublicIDPropertyName)
            {
                UpdateRecordingDir();
            }
            base.FirePropertyChanged(propertyName);

        }

        #endregion

        #region "Recording Repair Status"

        public RecordingRepairStatus RepairStatus { get; set; }

        #endregion

        #region "Faulted Reason"

        public RecordingFaultedReason FaultedReason { get; set; }

        #endregion

        #region "FinalizeFailureCount"

        /// <summary>
        /// When Recording Controller Finalize fails, this counter increments. 
        /// </summary>
        public int FinalizeFailureCount { get; set; }

        #endregion

        #region "LastFinalizeCall"

        public DateTime LastFinalizeCall { get; set; }

        #endregion

        #region "Recording dir"

        /// <summary>
        /// Gets the working directory that contains the source files the recording depends upon.
        /// </summary>
        public string RecordingDir { get; set; }

        #endregion

        #region "Recording thumbnail"

        public string ThumbnailPath { get; set; }

        #endregion

        #region "DeleteAfterTime"

        /// <summary>
        /// Gets or sets the time the recording may automatically be deleted after.
        /// </summary>
        public DateTime? DeleteAfterTime { get; set; }

        #endregion

        #region "File management"

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public static string GetSessionNameDefault()
        {
            DateTime now = DateTime.Now;

            return String.Format(
                Resources.SessionName_DateTime,
                now.ToLongDateString(),
                now.ToLongTimeString()
            );
        }

        #region "ManifestPath"

        /// <summary>
        /// Gets or sets the location of the saved manifest file.
        /// </summary>
        [XmlIgnore(), SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
        public string ManifestPath
        {
            get;
            private set;
        }

        #endregion

        #region "Repair flags"

        /// <summary>
        /// Gets or sets whether the recording must not be repaired automatically.
        /// </summary>
        [XmlIgnore()]
        public bool DoNotAutoRepair { get; set; }

        /// <summary>
        /// Gets whether the recording may be retried, which is the case unless it failed unrecoverably.
        /// </summary>
        [XmlIgnore()]
        public bool AllowRetry
        {
            get
            {
                return FaultedReason != RecordingFaultedReason.UnrecoverableError;
            }
        }

        #endregion

        /// <summary>
        /// Sets the local recording folder to a manifest in the same working directory as the source,
        /// eg c:\users\someone\documents\talmevel thin client\<recordingid>\<recordingid>.xml.
        /// </summary>
        public void UpdateRecordingDir(string recordingFolder)
        {
            // Set the recording dir based on the given recording folder
            RecordingDir =
                Path.Combine(
                    recordingFolder,
                    PublicID.ToString()
                );

            // Set our manifest path
            ManifestPath =
                Win32.PathCombine(
                    new string[] {
                        RecordingDir,
                        PublicID.ToString() + ".xml" }
                    );
        }

        /// <summary>
        /// Update the recording dir based on the user's preferences.
        /// </summary>
        public void UpdateRecordingDir()
        {

            // Set the recording dir based on the user's preferences
            UpdateRecordingDir(Common.GetRecordingFolder());

        }

        /// <summary>
        /// This method takes a Uploaded Recording on the filesystem and "reverse engineers" it 
        /// back into a Recording ready to be Uploaded by UD.
        /// </summary>
        /// <param name="faultMessage">
        /// An optional message set in the manifest's FaultMessage element.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Swallow exceptions in pathological cases")]
        public void SetOffline(string faultMessage = null)
        {
            // Clear these members
            SessionGroupID = Guid.Empty;
            // Clearing the session ids and the server makes the recording look never uploaded, so
            // the uploader creates a new session for it.
            SessionID = Guid.Empty;
            FaultMessage = faultMessage;
            Server = null;
            UploadStatus = RecordingUploadStatus.Waiting;
            IsFinalized = false;

            // Modify our stream information
            foreach (var stream in Streams)
            {
                Guid oldPublicID = stream.PublicID;
                // Each stream gets a new id, and its files are renamed to match, so the server
                // treats them as new media.
                stream.PublicID = TalmevelGuid.NewGuid();

                foreach (FileInfo info in stream.Files)
                {
                    String extension = Win32.GetFileExtension(info.FilePath.ToLower());
                    // Manifest files refer to their media by file name, so their contents are
                    // rewritten under the new id and a new copy is written. Other files are only
                    // renamed.
                    if(extension.Equals(".ism") || extension.Equals(".ismc"))
                    {
                        //Fix manifest
                        String[] pathWoExtension = Win32.GetFileName(info.FilePath).Split('.');
                        String text = File.OpenText(info.FilePath).ReadToEnd();
                        // The file name is split on dots into base, middle and extension. This
                        // assumes a name with at least three dot-separated parts.
                        String oldName = Win32.GetFileName(String.Format("{0}.{1}", pathWoExtension[0], pathWoExtension[1]));
                        String newName = String.Format("{0}.{1}", stream.PublicID, pathWoExtension[1]);
                        String newPath = Win32.PathCombine(new string[] { Win32.GetDirectoryName(info.FilePath), String.Format("{0}.{1}", newName, pathWoExtension[2]) });
                        StreamWriter sw = new StreamWriter(newPath);
                        text = Regex.Replace(text, oldName, newName, RegexOptions.IgnoreCase);
                        sw.Write(text);
                        sw.Close();
                        
                        //Move File
                        info.FilePath = newPath;
                    }
                    else
                    {
                        info.MoveBySubString(oldPublicID.ToString(), stream.PublicID.ToString());
                    }
                    
                    info.FileUploadStatus = FileUploadStatus.Waiting;
                    info.Synchronize();
                }
            }

            foreach (EventStream es in EventStreams)
            {
                foreach (EventTarget et in es.EventTargets)
                {
                    Guid oldPublicID = et.PublicID;
                    et.PublicID = TalmevelGuid.NewGuid();

                    // Event targets also get new ids. Their source file and each event file are
                    // renamed from the old id to the new one and reset to Waiting.
                    et.EventSource.FileUploadStatus = FileUploadStatus.Waiting;
                    et.EventSource.MoveBySubString(oldPublicID.ToString(), et.PublicID.ToString());
                    et.EventSource.Synchronize();

                    foreach (FileInfo info in et.EventFiles)
                    {
                        info.FileUploadStatus = FileUploadStatus.Waiting;
                        info.MoveBySubString(oldPublicID.ToString(), et.PublicID.ToString());
                        info.Synchronize();
                    }
                }
            }

            // The reset is saved at once so it persists across a restart.
            Save();
        }

        /// <summary>
        /// Saves recording metadata to Manifest file
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void Save()
        {
            var manifestSaveStart = DateTime.Now;
            lock (this)
            {
                try
                {
                    // Serialize to a MemoryStream first so that the actual save to the file does not 
                    // end up being a partial outcome should the power drop in the middle of this
                    // operation
                    string manifest;
                    // Serializing into memory first means an exception here leaves the manifest on
                    // disk untouched.
                    using (MemoryStream stream = new MemoryStream())
                    {
                        RecordingInfoExt.s_Serializer.Serialize(stream, this);

                        stream.Seek(0, SeekOrigin.Begin);

                        // Remove characters that are not valid in XML from the output
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            manifest = TalmevelSerializer.StripInvalidXmlCharacters(reader.ReadToEnd());
                        }
                    }

                    // Setup a temp file for the serialized manifest
                    string manifestTempPathFileName = Win32.PathCombine(
                        new string[]
                        {
                            Win32.GetDirectoryName(this.ManifestPath),
                            string.Format("new-manifest-{0}.xml", TalmevelGuid.NewGuid()) }
                    );

                    // Use a Memory stream first to determine if we actually need to save this manifest. 
                    bool needToSave = false;

                    // The candidate bytes are held in this stream. It is compared with the current
                    // manifest and then copied into the temp file, all while the writer is still
                    // open.
                    using (MemoryStream stream = new MemoryStream())
                    using (StreamWriter sw = new StreamWriter(stream))
                    {
                        // AutoFlush makes the stream's Length include everything written before
                        // the comparison below reads it.
                        sw.AutoFlush = true;
                        sw.Write(manifest);

                        // See if the serialized result differs from the existing manifest
                        bool isDifferent = true;

                        try
                        {
                            if (Win32.FileExists(ManifestPath))
                            {
                                using (FileStream compareStream = Win32.FileOpen(ManifestPath, FileMode.Open, FileAccess.Read, FileShare.Read, Win32.API.EFileAttributes.Archive))
                                {
                                    // If they are the same length, we need to do a hash compare
                                    if (compareStream.Length == stream.Length)
                                    {
                                        stream.Seek(0, SeekOrigin.Begin);

                                        // If they are the same, clear our flag so that we do not need
                                        // to save this manifest
                                        if (FileHelpers.CompareStreams(compareStream, stream))
                                        {
                                            isDifferent = false;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            Logger.LogSafe(
                                EventDefinition.RecorderShared_Save_CompareException,
                                ManifestPath,
                                exception);
                        }

                        // An identical manifest causes no write and no backup, so saving
                        // repeatedly without changes does not rotate away the older backups.
                        if (isDifferent)
                        {
                            // Save as a temp file first so we don't get partial outcomes
                            using (System.IO.Stream saveStream = Win32.FileOpen(manifestTempPathFileName, FileMode.Create))
                            {
                                stream.Seek(0, SeekOrigin.Begin);
                                FileHelpers.CopyStreamToStream(stream, saveStream, 65536);
                            }

                            needToSave = true;
                        }
                    }

                    // If we need to save this, do it now
                    if (needToSave)
                    {
                        // Copy the previous manifest
                        try
                        {
                            // Only if the old manifest exists
                            if (Win32.FileExists(ManifestPath))
                            {
                                // The backup is named manifest.xml.<UTC file time>.
                                // CleanupOldManifestFiles finds backups by that prefix and orders
                                // them by last write time.
                                Win32.CopyPath(
                                    ManifestPath,
                                    string.Format("{0}.{1}", ManifestPath, DateTime.Now.ToFileTimeUtc()),
                                    true);
                            }
                        }
                        catch (Exception backupException)
                        {
                            Logger.LogSafe(
                                EventDefinition.RecorderShared_Save_Backup_Exception,
                                ManifestPath,
                                backupException);
                        }

                        // Move the staged manifest to the real manifest
                        Win32.MovePath(manifestTempPathFileName, ManifestPath, true);

                        // Delete old manifests
                        CleanupOldManifestFiles();
                    }
                }
                catch (Exception sharedException)
                {
                    Logger.LogSafe(
                        EventDefinition.RecorderShared_Save_Failed,
                        ManifestPath,
                        sharedException);
                }
            }

            var manifestSaveTime = DateTime.Now - manifestSaveStart;
            // A threshold of zero or below turns off the slow-save warning. The timing includes
            // any time spent waiting for the lock.
            if (Settings.Default.ManifestSaveTooSlowTime > TimeSpan.Zero
                && manifestSaveTime > Settings.Default.ManifestSaveTooSlowTime)
            {
                Logger.LogSafe(
                    EventDefinition.RecorderShared_Save_Too_Slow,
                    PublicID,
                    SessionID,
                    manifestSaveTime);
            }
        }

        /// <summary>
        /// Maintain a rolling list of manifest files equal to the configured manifest rollover count
        /// </summary>
        private void CleanupOldManifestFiles()
        {
            try
            {
                // The pattern matches the backups and not the manifest itself, because the
                // manifest name has no trailing dot.
                var searchPattern = Win32.GetFileName(ManifestPath) + ".*";

                var manifestFiles = Win32.GetFileSystemEntries(
                    RecordingDir,
                    searchPattern,
                    SearchOption.TopDirectoryOnly,
                    StringComparison.InvariantCultureIgnoreCase,
                    FileAttributes.Normal | FileAttributes.Temporary | FileAttributes.Archive,
                    FileAttributes.Directory)
                    .OrderByDescending(fe => fe.Win32NativeData.ftLastWriteTime.DateTimeUtc);

                // Only the newest backups, up to RecordingManifestRolloverCount, are kept, by last
                // write time. A count of 0 deletes every backup.
                foreach (var f in manifestFiles.Skip(Properties.Common.Default.RecordingManifestRolloverCount))
                {
                    Logger.LogSafe(EventDefinition.RecorderShared_RecordingInfoExt_Deleting,
                        f.Path);
                    Win32.DeletePath(f.Path);
                }
            }
            catch (Exception exception)
            {
                Logger.LogSafe(
                    EventDefinition.RecorderShared_CleanupOldManifestFiles_Exception,
                    ManifestPath,
                    exception);
            }
        }

        public string SerializeToString()
        {
            string manifest = string.Empty;

            lock (this)
            {
                // A serialization failure returns an empty string rather than null.
                try
                {
                    using (StringWriter writer = new StringWriter())
                    {
                        RecordingInfoExt.s_Serializer.Serialize(writer, this);
                        manifest = TalmevelSerializer.StripInvalidXmlCharacters(writer.ToString());
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(EventDefinition.RecorderShared_SerializeToString_Failed, e);
                }
            }

            return manifest;
        }

        public static RecordingInfoExt DeserializeFromString(string source)
        {
            RecordingInfoExt result = null;

            try
            {
                XmlRootAttribute root = new XmlRootAttribute();
                root.ElementName = "RecordingInfo";

                StringReader reader = new StringReader(source);
                result = RecordingInfoExt.s_Serializer.Deserialize(reader) as RecordingInfoExt;
            }
            catch
            {
                result = null;
            }

            return result;
        }

        #endregion

        #region "Streams"

        /// <summary>
        /// Create a stream in this recording.
        /// </summary>
        public Stream CreateStream(Recordable device, string tag, RecorderService.StreamType type)
        {
            System.Diagnostics.Debug.Assert(device != null, "device != null");

            Stream stream = new Stream();
            stream.Device = device.Info;
            stream.RecordingDir = RecordingDir;
            stream.Tag = tag;
            stream.Type = type;
            stream.MediaFileType = Talmevel.Shared.MediaFileType.MediaMultiplexer;

            lock (this)
            {
                Streams.Add(stream);
                device.ActiveStream = stream;
            }

            return stream;
        }

        /// <summary>
        /// Remove a stream from this recording.
        /// </summary>
        /// <param name="device"></param>
        public void RemoveStream(Recordable device)
        {
            var streams = Streams.Where(s => s.Device == device.Info);
            // Throws when the device has no stream in this recording. Only the first matching
            // stream is removed.
            if (streams.Count() < 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            Streams.Remove(streams.First());

            device.ActiveStream = null;
        }

        #endregion

        #region "Event Streams"

        /// <summary>
        /// Create an event stream in this recording.
        /// </summary>
        public EventStream CreateEventStream(RecordableDeviceDescription desc, bool createDir = true)
        {
            System.Diagnostics.Debug.Assert(desc != null, "desc != null");

            EventStream stream = new EventStream();
            stream.RecordingDir = RecordingDir;
            stream.Device = desc;

            lock (this)
            {
                EventStreams.Add(stream);
            }

            // Pass false when the directory is created elsewhere or is not yet needed.
            if (createDir)
            {
                System.IO.Directory.CreateDirectory(stream.Path);
            }

            return stream;
        }

        #endregion

        #region "Formatting"

        public RecorderPreset GetPreset()
        {
            RecorderPreset result = new RecorderPreset();
            result.SessionGroup.publicID = this.SessionGroupID;
            result.SessionGroup.longName = this.SessionGroupLabel;

            // First loop through the event streams to identify the input devices
            foreach (EventStream eventStream in EventStreams)
            {
                if (eventStream.Device != null)
                {
                    // Build the label for this preset
                    string name = eventStream.Device.Name;
                    // Each device name appears in the title once, joined with " + ".
                    if (!result.Title.Contains(name))
                    {
                        if (result.Title.Length > 0)
                        {
                            result.Title += " + ";
                        }

                        result.Title += name;
                    }

                    // Check if this device should be classified as secondary device.
                    if (!result.SecondaryDevices.Exists(
                        delegate (RecordableDeviceDescription device) 
                        { 
                            return device.DeviceID == eventStream.Device.DeviceID; 
                        })
                    )
                    {
                        result.SecondaryDevices.Add(eventStream.Device);
                    }
                }
            }

            // Next loop through each of the streams to identify the input devices, skip video here
            // (assume video is already handled)
            string videoLabel = DeviceMediaTypeToString(DeviceMediaType.Video);
            foreach (Stream stream in Streams)
            {
                // Build the label for this preset. Special case in-room audio, since it's a pseudo-
                // stream, and we don't want the label to read "Audio + Audio"
                string streamLabel = DeviceMediaTypeToString(stream.Device.MediaType);
                // When video is already named in the title, a second video stream is labelled as
                // an object, so the title does not repeat the video label.
                if (streamLabel == videoLabel &&
                    result.Title.Contains(videoLabel))
                {
                    streamLabel = GetResource("DeviceMediaType_Object");
                }

                if (!result.Title.Contains(streamLabel))
                {
                    if (result.Title.Length > 0)
                    {
                        result.Title += " + ";
                    }

                    result.Title += streamLabel;
                }

                // Determine if this should be the primary device
                if (stream.Type == RecorderService.StreamType.Primary)
                {
                    result.PrimaryDevice = stream.Device;
                }
                else // Check if this device should be classified as secondary device instead.
                    if (!result.SecondaryDevices.Exists(delegate(RecordableDeviceDescription device)
                    {
                        return device.DeviceID == stream.Device.DeviceID;
                    })
                )
                {
                    result.SecondaryDevices.Add(stream.Device);
                }

                if (stream.OverrideAudioDevice != null)
                {
                    result.OverrideAudioDevice = stream.OverrideAudioDevice;
                }
            }

            return result;
        }

        #endregion

        #region "Recording List"

        /// <summary>
        /// Gets the time since this recording was finished as a two part 24 hr clock formatted string.
        /// </summary>
        public string StartTimeLabel
        {
            get
            {
                return StartTime.ToString("g");
            }
        }

        /// <summary>
        /// Gets the amount of time the recording lasted as a two part 24 hr clock formatted string.
        /// </summary>
        public string DurationLabel
        {
            get
            {
                // A negative span, as when the end is unset, is shown as 00:00:00. Days are
                // dropped, so 25 hours shows as 01:00:00.
                TimeSpan duration = EndTime - StartTime;

                if (duration < TimeSpan.Zero)
                {
                    duration = TimeSpan.Zero;
                }

                return string.Format("{0:D2}:{1:D2}:{2:D2}",
                    duration.Hours,
                    duration.Minutes,
                    duration.Seconds
                );
            }
        }

        public string StreamsLabel
        {
            get
            {
                return this.GetPreset().Title;
            }
        }

        public string MessageLabel
        {
            get
            {
                if (UploadStatus == RecordingUploadStatus.FaultedFinalizing)
                {
                    return FaultMessage;
                }
                return "";
            }
        }
        #endregion

        #region "Loading a manifest"

        /// <summary>
        /// Load the manifest and return it as an XDocument. When the session ids in the manifest
        /// cannot be read, the file lists are rebuilt from the files found in the recording
        /// directory and the upload status is recalculated.
        /// </summary>
        /// <param name="manifestPath">Path to the manifest file</param>
        /// <returns>Manifest XDocument object, or null if no manifest data could be found</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"), 
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static XDocument LoadAndScrubManifestXml(string manifestPath)
        {
            // A missing file returns null. An unreadable XML file throws here, outside the
            // scrubbing try block, and Open turns that into null.
            if (!File.Exists(manifestPath))
            {
                return null;
            }

            var d = XDocument.Load("file://" + manifestPath);

            // Determine if we need to recalculate the UploadStatus and UploadedBytes for offline
            // recordings
            var needToRefingerprint = false;
            // The status defaults to FaultedFinalizing when the element is missing or cannot be
            // parsed.
            RecordingUploadStatus manifestUploadStatus = RecordingUploadStatus.FaultedFinalizing;
            var recordingDirectoryPath = Win32.GetDirectoryName(manifestPath);

            try
            {
                if (d.Root.Name.LocalName == "RecordingInfo")
                {
                    XElement recordingInfoElement = d.Root;
                    try
                    {
                        manifestUploadStatus = (RecordingUploadStatus)Enum.Parse(
                            typeof(RecordingUploadStatus),
                            recordingInfoElement.Element("UploadStatus").Value,
                            true);
                    }
                    catch
                    {
                    }

                    Guid sessionGroupId = Guid.Empty;
                    Guid sessionId = Guid.Empty;
                    try
                    {
                        sessionId = new Guid(recordingInfoElement.Element("SessionID").Value);
                        sessionGroupId = new Guid(recordingInfoElement.Element("SessionGroupID").Value);
                    }
                    catch
                    {
                        // Any missing or malformed SessionID or SessionGroupID triggers the
                        // rebuild. A group id that fails after the session id parsed leaves the
                        // session id set and the group id empty.
                        needToRefingerprint = true; // Parsing the sessiongroupId/SessionId failed, so we need to recalculate info
                    }

                    if (needToRefingerprint)
                    {
                        foreach (XElement streamElement in recordingInfoElement.Descendants("Stream"))
                        {
                            // Keep the stream as it is if all of its files still exist
                            if (streamElement.Descendants("FilePath").Count() != 0)
                            {
                                var paths = streamElement.Descendants("FilePath").Select(filePath => filePath.Value);
                                if (!paths.Any(fp => !Win32.FileExists(fp)))
                                {
                                    continue;
                                }
                            }

                            // The stream must have been associated with different media, get rid of it and repopulate
                            var devicePublicId = streamElement.Element("PublicID").Value;

                            // Files are matched in the recording directory by the stream's
                            // PublicID prefix, in the top level only.
                            var deviceFilesQuery =
                                Win32.GetFiles(recordingDirectoryPath, devicePublicId + "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase)
                                    .Select(filePath =>
                                        new XElement("FileInfo",
                                            new XElement("FilePath", filePath)));

                            streamElement.SetElementValue("Files", "");
                            streamElement.Element("Files").ReplaceNodes(deviceFilesQuery.ToArray());
                        }

                        foreach (XElement eventTargetElement in recordingInfoElement.Descendants("EventTarget"))
                        {
                            var publicId = eventTargetElement.Element("PublicID").Value;

                            // Reconstruct the EventSource - we recalculate it
                            if (eventTargetElement.Element("EventSource") == null || !Win32.FileExists(eventTargetElement.Element("EventSource").Element("FilePath").Value))
                            {
                                // First() throws when no file matches. The outer catch then logs
                                // the error and returns the document only partly scrubbed.
                                var filePath = Win32.GetFiles(recordingDirectoryPath, publicId + ".*", SearchOption.AllDirectories, StringComparison.InvariantCultureIgnoreCase).First();
                                eventTargetElement.SetElementValue("EventSource", "");
                                eventTargetElement.Element("EventSource").ReplaceNodes(
                                    new XElement("FilePath", filePath));
                            }

                            // Reconstruct EventFiles - we recalculate it
                            if (eventTargetElement.Element("EventFiles") != null)
                            {
                                var paths = eventTargetElement.Element("EventFiles").Descendants("FilePath").Select(filePath => filePath.Value);
                                if (!paths.Any(fp => !Win32.FileExists(fp)))
                                {
                                    // An event target whose EventFiles all exist keeps its file
                                    // list. The EventSource may still have been rebuilt above.
                                    continue;
                                }
                            }

                            // The event target must have been associated with different files, get rid of it and repopulate
                            var fileInfoElement =
                                Win32.GetFiles(Win32.PathCombine(recordingDirectoryPath, publicId, "images"), "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase)
                                    .Concat(Win32.GetFiles(Win32.PathCombine(recordingDirectoryPath, publicId, "thumbs"), "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase))
                                    .Select(fp => new XElement("FileInfo", new XElement("FilePath", fp)));

                            eventTargetElement.SetElementValue("EventFiles", "");
                            eventTargetElement.Element("EventFiles").ReplaceNodes(fileInfoElement.ToArray());
                        }

                        // A rebuilt recording that was stuck in FaultedFinalizing is reset to
                        // Waiting so it can be uploaded again. Other statuses are kept.
                        if (needToRefingerprint && manifestUploadStatus == RecordingUploadStatus.FaultedFinalizing)
                        {
                            manifestUploadStatus = RecordingUploadStatus.Waiting;
                        }

                        // The ids are written back, empty when their parse failed, so the
                        // serializer always finds values it can read.
                        recordingInfoElement.SetElementValue(
                            "SessionID",
                            sessionId);

                        recordingInfoElement.SetElementValue(
                            "SessionGroupID",
                            sessionGroupId);

                        recordingInfoElement.SetElementValue(
                            "UploadStatus",
                            manifestUploadStatus);
                    }
                }
            }
            catch (Exception manifestException)
            {
                Logger.Log(EventDefinition.RecorderShared_FailureScrubbing_Exception, manifestException, manifestPath);
            }

            return d;
        }
        #endregion

        #region "Open"

        /// <summary>
        /// Opens a recording from a .xml file..
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static RecordingInfoExt Open(string manifestPath)
        {
            RecordingInfoExt result = null;

            try
            {
                XDocument doc = RecordingInfoExt.LoadAndScrubManifestXml(manifestPath);

                if (doc != null)
                {
                    using (XmlReader reader = doc.CreateReader())
                    {
                        // A null result from this cast would throw on the next line; the outer
                        // catch then returns null.
                        result = RecordingInfoExt.s_Serializer.Deserialize(reader) as RecordingInfoExt;

                        result.ManifestPath = manifestPath;
                        // The directory comes from where the manifest was actually found,
                        // overriding the one derived from the preferences at construction.
                        result.RecordingDir = Path.GetDirectoryName(manifestPath);

                        // Detect if it is possible to write to this manifest. If not, discard the manifest
                        try
                        {
                            // Opening the file for write checks that it is writable. A read-only
                            // or locked manifest marks the recording as faulted with a bad
                            // manifest and excludes it from automatic repair.
                            using (Win32.FileOpen(result.ManifestPath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read, Win32.API.EFileAttributes.Archive))
                            {
                            }
                        }
                        catch (Exception exception)
                        {
                            result.UploadStatus = RecordingUploadStatus.FaultedFinalizing;
                            result.FaultedReason = RecordingFaultedReason.BadManifest;
                            result.DoNotAutoRepair = true;

                            result.FaultMessage = string.Format(
                                Resources.RecordingInfoExt_ManifestNotWritable,
                                result.ManifestPath);

                            Logger.Error(
                                exception,
                                result.FaultMessage);
                        }

                    }
                }
            }
            catch
            {
                result = null;
            }

            return result;
        }
        #endregion

        #region "Set session"

        /// <param name="server">The server address</param>
        public void SetSession(
            string server,
            Guid sessionGroupId,
            string sessionGroupLabel,
            Guid sessionId,
            string sessionLabel,
            Guid? deliveryID)
        {
            this.Server = server;
            this.SessionID = sessionId;
            this.SessionLabel = sessionLabel;
            this.SessionGroupID = sessionGroupId;
            this.SessionGroupLabel = sessionGroupLabel;
            this.DeliveryID = deliveryID;
        }
        #endregion

        #region "Timing"

        /// <summary>
        /// Alter the start times of the recording.
        /// </summary>
        public void AdjustStartTime(DateTime newStartTime)
        {
            TimeSpan deltaTime;
            bool shiftRight;
            if (newStartTime > StartTime)
            {
                // The shift is kept as a positive span with a direction flag. Example: moving the
                // start from 10:00:00 to 10:00:05 shifts every stream time and event stamp forward
                // by 5 seconds.
                deltaTime = TimeSpan.FromTicks(newStartTime.Ticks - StartTime.Ticks);
                shiftRight = true;
            }
            else
            {
                deltaTime = TimeSpan.FromTicks(StartTime.Ticks - newStartTime.Ticks);
                shiftRight = false;
            }

            // Alter the recording streams
            foreach (var stream in Streams)
            {
                if (shiftRight)
                {
                    stream.StartTime = stream.StartTime.Add(deltaTime);
                    stream.EndTime = stream.EndTime.Add(deltaTime);
                }
                else
                {
                    stream.StartTime = stream.StartTime.Subtract(deltaTime);
                    stream.EndTime = stream.EndTime.Subtract(deltaTime);
                }
            }

            // Alter event stream time stamps
            foreach (var eventStream in EventStreams)
            {
                foreach (var eventTarget in eventStream.EventTargets)
                {
                    foreach (var deviceEvent in eventTarget.Events)
                    {
                        if (shiftRight)
                        {
                            deviceEvent.TimeStamp = deviceEvent.TimeStamp.Add(deltaTime);
                        }
                        else
                        {
                            deviceEvent.TimeStamp = deviceEvent.TimeStamp.Subtract(deltaTime);
                        }
                    }
                }
            }
        }

        #region "Segments"

        /// <summary>
        /// Pauses the recording.
        /// </summary>
        public void PauseRecording()
        {
            // The first pause records the running span from 0 up to now as a closed segment. A
            // later pause closes the open segment that the last unpause added.
            if (Segments.Count == 0)
            {
                DeprecatedSegment firstSegment = new DeprecatedSegment();
                firstSegment.Start = 0;
                firstSegment.End = TimeElapsed();
                Segments.Add(firstSegment);
                return;
            }

            EndLastSegment();
        }

        /// <summary>
        /// Tells the recording to start running again.
        /// </summary>
        public void UnpauseRecording()
        {
            // An End of 0 marks the segment as still open. EndLastSegment relies on that marker,
            // so a segment that really ends at second 0 cannot be told apart from an open one.
            DeprecatedSegment segment = new DeprecatedSegment();
            segment.Start = TimeElapsed();
            segment.End = 0;
            Segments.Add(segment);
        }

        /// <summary>
        /// End the current recording by closing off the stream and segment lengths.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void EndRecording()
        {

            // If still recording, end the last segment
            if (Segments.Count > 0)
            {
                EndLastSegment();
            }

            // Only save Recording if it was started
            if (StartTime != DateTime.MinValue)
            {

                // Removes the streams from the Recording if 
                // experimentBroadcastTestMode is enabled and they have broadcast enabled
                if (Streams.Any() && Streams[0].IsBroadcast
                    && Properties.Common.Default.ExperimentBroadcastTestMode)
                {
                    // In broadcast test mode every stream is dropped when the first stream is a
                    // broadcast. EndTime then falls back to the current time below.
                    Streams.Clear();
                }

                // If we have streams, compute end time based on the streams
                if (Streams.Any())
                {
                    // Streams that never closed leave MinValue as the maximum, and the next check
                    // then falls back to the current time.
                    EndTime = Streams.Select(stream => stream.EndTime).Max();
                }

                // If there are no streams or no end time was computed,
                // compute end time based on current time
                if (!Streams.Any() || EndTime == DateTime.MinValue)
                {
                    EndTime = DateTime.Now;
                }

                // Save the manifest
                Save();
            }

        }
        #endregion

        /// <summary>
        /// Gets if this Recording has a valid start time
        /// </summary>
        public bool IsStartTimeValid()
        {
            return (
                StartTime != DateTime.MinValue &&
                StartTime != DateTime.MaxValue
            );
        }

        /// <summary>
        /// Gets if this Recording has a valid end time
        /// </summary>
        public bool IsEndTimeValid()
        {
            // An EndTime equal to StartTime is invalid, so a zero-length recording fails this
            // check.
            return (
                EndTime > StartTime &&
                EndTime != DateTime.MaxValue
            );
        }

        /// <summary>
        /// Gets whether all the times for a Recording are valid
        /// </summary>
        /// <returns>Whether all the times for a Recording are valid</returns>
        public bool AllTimesValid()
        {
            bool allValid = true;
            if (!IsStartTimeValid() || !IsEndTimeValid())
            {
                allValid = false;
            }
            else
            {
                foreach (Stream stream in Streams)
                {
                    if (!stream.IsStartTimeValid || !stream.IsEndTimeValid)
                    {
                        allValid = false;
                        break;
                    }
                }
            }
            return allValid;
        }

        #endregion

        #region "Upload progress"

        public double GetUploadProgress()
        {
            // Offline counts as fully done. Every other status reports 0 unless the recording is
            // uploading or finalizing and IsFinalized is true.
            var progress = (this.UploadStatus == RecordingUploadStatus.Offline) ? 1.0 : 0.0;

            if (this.UploadStatus == RecordingUploadStatus.Uploading
                || this.UploadStatus == RecordingUploadStatus.Finalizing)
            {
                if (this.IsFinalized)
                {
                    // Get our upload progress
                    double transfered, verified;
                    // This also pushes the values into the notifying properties, so reading
                    // progress can raise PropertyChanged.
                    this.GetTransferPercents(out transfered, out verified);

                    this.TransferPercent = transfered;
                    this.ValidatedPercent = verified;

                    // We weight these equally since the window is on the client and everyone
                    // understands the upload bar should be half transfer and half verified
                    progress = (transfered + verified) / 2.0;
                }
            }

            return progress;
        }
        #endregion

        #region "Private methods"

        /// <summary>
        /// Used when recording is paused and unpaused to close off a segment in the Segments list.
        /// </summary>
        private void EndLastSegment()
        {
            // Last() throws on an empty list. Both callers only reach this line when Segments has
            // at least one entry.
            DeprecatedSegment segment = this.Segments.Last();

            // If still recording, end the last segment
            if (segment.End == 0)
            {
                segment.End = TimeElapsed();
                // The item is written back into the list. If DeprecatedSegment is a value type,
                // changing the local copy alone would leave the list entry unchanged.
                this.Segments[this.Segments.Count - 1] = segment;
            }
        }

        /// <summary>
        /// Gets the time elapsed (in seconds) since the recording started and now.
        /// </summary>
        private double TimeElapsed()
        {
            // Seconds since StartTime as a double, e.g. 90,500 ms elapsed gives 90.5. When
            // StartTime is still DateTime.MinValue this is the whole age of the clock, so callers
            // should only pause or unpause after StartTime is set.
            return TimeSpan.FromTicks(DateTime.Now.Ticks - StartTime.Ticks).TotalMilliseconds / 1000.0;
        }

        #endregion

        #region "Resources"

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Talmevel.Recorder.RecordingInfoExt.DeviceMediaTypeToString(Talmevel.Media.DeviceMediaType)")]
        private string DeviceMediaTypeToString(DeviceMediaType type)
        {
            string resourceName = string.Format("DeviceMediaType_{0}", type.ToString());
            return GetResource(resourceName);
        }

        /// <summary>
        /// Extracts a single string from the a resource file keyed by the resourceName. Returns null
        /// if the resource name does not exist.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
        private string GetResource(string resourceName)
        {
            string result = Resources.ResourceManager.GetString(resourceName, Resources.Culture);

            // A missing resource is logged and still returned as null or empty, so titles built
            // from it may lack a label.
            if (string.IsNullOrEmpty(result))
            {
                Logger.Error(
                    "Could not find a resource string named {0}.",
                    resourceName
                );
            }

            return result;
        }
        #endregion

        #region "File Upload Tracking"

        #region Private Members

        /// <summary>
        /// Upload tracking lives only in memory and is not written to the manifest.
        /// </summary>
        [NonSerialized]
        private ImmutableHashSet<IFileUpload> FileUploads = ImmutableHashSet<IFileUpload>.Empty;

        #endregion

        /// <summary>
        /// Retrieves all file uploads.
        /// </summary>
        public IEnumerable<IFileUpload> GetAllUploads()
        {
            return this.FileUploads;
        }


        /// <summary>
        /// Retrieves all in progress file uploads.
        /// </summary>
        public IEnumerable<IFileUpload> GetInProgressUploads()
        {
            return this.FileUploads.Where(
                fileUpload => fileUpload.FileInfo.FileUploadStatus == FileUploadStatus.Waiting
                    || fileUpload.FileInfo.FileUploadStatus == FileUploadStatus.Uploading);
        }

        /// <summary>
        /// Retrieves all failed file uploads.
        /// </summary>
        public IEnumerable<IFileUpload> GetFailedUploads()
        {
            return this.FileUploads.Where(
                fileUpload => fileUpload.FileInfo.FileUploadStatus == FileUploadStatus.Failed);
        }

        /// <summary>
        /// Retrieves all completed file uploads.
        /// </summary>
        public IEnumerable<IFileUpload> GetCompletedUploads()
        {
            return this.FileUploads.Where(
                fileUpload => fileUpload.FileInfo.FileUploadStatus == FileUploadStatus.Completed);
        }

        /// <summary>
        /// Determines if a recording is ready to have CompleteRecording invoked..
        /// </summary>
        public bool IsUploadCompletable()
        {
            // All() is true for an empty set, so a recording with no tracked uploads counts as
            // completable.
            return this.FileUploads.All(fileUpload => fileUpload.Finalized);
        }

        /// <summary>
        /// Is there any upload in progress.
        /// </summary>
        public bool HasUploadInProgress()
        {
            return this.GetInProgressUploads().Any();
        }

        /// <summary>
        /// Is there any failed upload.
        /// </summary>
        public bool HasFailedUploads()
        {
            return this.FileUploads.Any(
                fileUpload => fileUpload.FileInfo.FileUploadStatus == FileUploadStatus.Failed);
        }

        /// <summary>
        /// Adds a file upload.
        /// </summary>
        /// <param name="fileUpload">File upload to add.</param>
        public void AddFileUpload(IFileUpload fileUpload)
        {
            // The set is swapped atomically, so concurrent adds are not lost. Adding the same
            // instance twice has no effect, because this is a hash set.
            ImmutableInterlocked.Update(ref this.FileUploads, fileUploads => fileUploads.Add(fileUpload));
        }

        /// <summary>
        /// Clears file uploads.
        /// </summary>
        public void ClearUploads()
        {
            // The snapshot is taken before the clear so the removed uploads can still have their
            // loggers flushed. Anything added between these two lines is cleared without being
            // flushed.
            List<IFileUpload> existingUploads = this.FileUploads.ToList();
            ImmutableInterlocked.Update(ref this.FileUploads, fileUploads => fileUploads.Clear());

            // Since the loggers are tied to files, we need to flush them to avoid a collision
            // when we delete files when attaching to this recording.
            foreach (var fileUpload in existingUploads)
            {
                fileUpload.FlushLogger();
            }
        }

        /// <summary>
        /// Handles a file upload event.
        /// </summary>
        /// <param name="fileUpload">Associated file upload.</param>
        /// <param name="eventType">Event type.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
        SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"),
        SuppressMessage("Microsoft.ReliabilityBasic", "CA0511:DummyVariableAssignment")]
        public void OnFileUploadEvent(IFileUpload fileUpload, FileUploadEventType eventType)
        {
            // Sanity check
            if (!this.FileUploads.Contains(fileUpload))
            {
                return;
            }

            // Update the file progress (we only need to update if the upload was successful)
            switch (eventType)
            {
                case FileUploadEventType.Stopped:
                    // Manual stop doesn't guarantee flush for last lines, don't do this
                    break;

                case FileUploadEventType.Completed:
                    fileUpload.FileInfo.FileUploadStatus = FileUploadStatus.Completed;
                    break;

                case FileUploadEventType.Failed:
                    fileUpload.FileInfo.FileUploadStatus = FileUploadStatus.Failed;

                    var fileUploadState = fileUpload.GetCurrentState();
                    Logger.LogSafe(
                        EventDefinition.RecorderShared_SenderFailure,
                        this.PublicID,
                        fileUpload.FileInfo.FilePath,
                        fileUploadState.Fault);

                    break;
            }

            // A Stopped event skips the flush but still falls through to the completion check
            // below.
            if (eventType != FileUploadEventType.Stopped)
            {
                fileUpload.FlushLogger();
            }

            // See if we still have any uploads
            if (!this.HasUploadInProgress())
            {
                // Done uploading
                if (!this.HasFailedUploads())
                {
                    // With an empty upload set this branch is reached at once, so the recording is
                    // marked Offline.
                    this.UploadStatus = RecordingUploadStatus.Offline;

                    // Cleanup
                    foreach (var upload in this.GetCompletedUploads())
                    {
                        (upload as TalmevelFileUpload)?.DeleteUploadState();
                    }
                }
                else
                {
                    // Failure!
                    Logger.Error($"There were {this.GetFailedUploads().Count()} failed senders for recording {this.PublicID} for session {this.SessionID}. Marking as faulted.");
                    this.UploadStatus = RecordingUploadStatus.FaultedFinalizing;

                    // Only the upload that raised this event is asked. Other failed uploads do not
                    // affect whether the fault is marked recoverable.
                    if (fileUpload.IsFailedUploadRecoverable())
                    {
                        this.FaultedReason = RecordingFaultedReason.UploadError;
                        this.FaultMessage = Resources.RecordingUploader_UploadError;
                    }
                    else
                    {
                        this.FaultedReason = RecordingFaultedReason.UnrecoverableError;
                        this.FaultMessage = Resources.RecordingUploader_UnrecoverableUploadError;
                    }
                }

                // Save state
                this.Save();
            }
        }

        /// <summary>
        /// Updates the recording status to uploading.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateRecordingStatusToUploading(bool saveRecording = true)
        {
            this.UploadStatus = RecordingUploadStatus.Uploading;

            if (saveRecording)
            {
                this.Save();
            }
        }

        /// <summary>
        /// Gets the transfer progress as the number of bytes sent to the server / total number of
        /// bytes to transfer.
        /// </summary>
        public void GetTransferPercents(out double transfered, out double verified)
        {
            ulong totalBytes = 0;
            ulong bytesSent = 0;
            ulong bytesValidated = 0;

            foreach (var fileUpload in this.FileUploads)
            {
                var state = fileUpload.GetCurrentState();

                totalBytes += (ulong)fileUpload.FileInfo.Length;
                bytesSent += state.BytesSent;
                bytesValidated += state.BytesValidated;
            }

            // An empty upload set or zero-length files give 0 rather than a division by zero.
            // Example: 300 of 1,200 bytes sent gives 0.25.
            transfered = totalBytes == 0 ? 0 : (double)bytesSent / totalBytes;
            verified = totalBytes == 0 ? 0 : (double)bytesValidated / totalBytes;
        }

        /// <summary>
        /// Determines if file is already uploaded.
        /// </summary>
        public bool FileUploadExists(FileInfo fileInfo)
        {
            // Matching is by path with case ignored, not by instance, so two FileInfo objects for
            // the same file count as one.
            return this.FileUploads.Any(fu => fu.FileInfo.FilePath.Equals(fileInfo.FilePath, StringComparison.InvariantCultureIgnoreCase));
        }

        #endregion
    }
    #endregion
}

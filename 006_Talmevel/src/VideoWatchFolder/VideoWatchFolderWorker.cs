/*
 * Polls the Skype and GoToMeeting recording folders on a timer and hands each settled .mp4 to the
 * UCS upload folder as a copy of the video plus a session XML file. Each tick reloads settings,
 * checks that the UCS folder, server name and upload folder id are set, then walks the top level
 * of each enabled folder. Per video, an ImportState file beside it holds a target subfolder name
 * and a status, so the video is submitted until it reaches Completed or Failed and is skipped on
 * every later tick. RunInService starts polling, and CleanupDisposableObjects shuts the timer
 * down.
 */
using Talmevel.Common;
using Talmevel.Common.Helpers;
using Talmevel.Common.SafeTimer;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Log.Application;
using Talmevel.Recorder.Properties;
using Talmevel.Server.Services;
using Talmevel.UCSWatchFolder;
using Talmevel.VideoWatchFolder.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Talmevel.VideoWatchFolder
{
    using Settings = Talmevel.VideoWatchFolder.Properties.Settings;

    public class VideoWatchFolderWorker : SafeDisposable
    {
        /// <summary>
        /// Built once and shared, because constructing an XmlSerializer for a type is costly. It
        /// writes the session XML in SubmitVideoForUCSUpload.
        /// </summary>
        static private XmlSerializer serializer = new XmlSerializer(typeof(TalmevelSession));
        /// <summary>
        /// These three fields are refreshed at the start of every tick and read by
        /// SubmitVideoForUCSUpload, so they are only meaningful after AreWatchFolderPreReqsInPlace
        /// has passed.
        /// </summary>
        private string ucsWatchFolderDirectory;
        private string talmevelSiteFQDN;
        private Guid talmevelFolderId;
        private SafeTimer watchFolderTimer;

        public VideoWatchFolderWorker()
        {
        }

        public void RunInService()
        {
            // Nothing polls until this runs.
            watchFolderTimer = new SafeTimer(LookForMediaToUpload, Settings.Default.SkypeFolderInterval);
            watchFolderTimer.LogExceptions = true;
        }

        private bool AreWatchFolderPreReqsInPlace()
        {
            // All four conditions must hold, and a folder id of Guid.Empty counts as missing. The
            // directory check comes last, so the disk is touched only when the settings are
            // present.
            return !string.IsNullOrEmpty(ucsWatchFolderDirectory)
                && !string.IsNullOrEmpty(talmevelSiteFQDN)
                && talmevelFolderId != default(Guid)
                && Directory.Exists(ucsWatchFolderDirectory);
        }

        private void LookForMediaToUpload()
        {
            // Reloading first means configuration edits apply to this tick without a restart.
            Settings.Default.Reload();
            SystemSettings.Default.Reload();

            ucsWatchFolderDirectory = UCSWatchFolderWorker.EnsureUCSWatchFolder();
            talmevelSiteFQDN = SystemSettings.Default.Server;
            talmevelFolderId = SystemSettings.Default.UCSUploadFolderId;

            if (AreWatchFolderPreReqsInPlace())
            {
                string skypeWatchFolder;
                string gtmWatchFolder;

                var watchFoldersToPoll = new List<string>();
                if (GetSkypeWatchFolder(out skypeWatchFolder))
                {
                    watchFoldersToPoll.Add(skypeWatchFolder);
                }
                if (GetGoToMeetingWatchFolder(out gtmWatchFolder))
                {
                    watchFoldersToPoll.Add(gtmWatchFolder);
                }

                foreach (var watchFolder in watchFoldersToPoll)
                {
                    foreach(var file in Directory.GetFiles(watchFolder, "*.mp4", SearchOption.TopDirectoryOnly))
                    {
                        try
                        {
                            // Example: with the 30-second default, a file last written 20 seconds
                            // ago is skipped now and taken on a later tick, once the gap exceeds
                            // 30 seconds.
                            if (DateTime.UtcNow - File.GetLastWriteTimeUtc(file) > Settings.Default.MinWaitAfterLastWrite)
                            {
                                ImportState state = null;

                                var videoFileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
                                // The state file sits beside the video and shares its name, so
                                // talk.mp4 gets talk.panimportstate.
                                var statePathWithoutExtension = Path.Combine(watchFolder, videoFileNameWithoutExtension);
                                if (!ImportState.TryDeserialize(statePathWithoutExtension, out state))
                                {
                                    // A fresh GUID names this video's own subfolder under the UCS
                                    // folder. Saving the state before the submit means a retry
                                    // after a crash reuses the same subfolder.
                                    state = new ImportState(ImportStatus.InProgress, Guid.NewGuid().ToString());
                                    state.SerializeSelf(statePathWithoutExtension);
                                }
                                else
                                {
                                    // we already processed this file
                                    if (null == state || state.Status != ImportStatus.InProgress)
                                    {
                                        // Completed and Failed are both final, so a failed video
                                        // is not retried.
                                        continue;
                                    }
                                }

                                // If the submit throws, for example during the copy, this save
                                // never runs. The state then stays InProgress and the video is
                                // tried again on the next tick.
                                state.Status = SubmitVideoForUCSUpload(file, videoFileNameWithoutExtension, state.TargetFolderName);
                                state.SerializeSelf(statePathWithoutExtension);
                            }
                        }
                        catch (Exception e)
                        {
                            // Errors are logged per file, so one bad video does not stop the rest
                            // of the scan.
                            Logger.LogSafe(EventDefinition.WindowsRecorder_VideoWatchFolderError, file, e);
                        }
                    }
                }
            }
        }

        private DateTime GetSessionDateFromFile(string file, string sessionName)
        {
            DateTime sessionDate;
            // The fallbacks run in order: a date in a Skype-style name, then a GoToMeeting-style
            // name, then the file's creation time, and finally the current UTC time if even the
            // creation time cannot be read.
            if (!TryGetDateFromSkypeSessionName(sessionName, out sessionDate)
                && !TryGetDateFromGoToMeetingSessionName(sessionName, out sessionDate))
            {
                try
                {
                    sessionDate = File.GetCreationTimeUtc(file);
                }
                catch (Exception e)
                {
                    Logger.LogSafe(EventDefinition.WindowsRecorder_VideoWatchFolderCannotFindDate,
                        file,
                        e);
                    sessionDate = DateTime.UtcNow;
                }
            }
            return sessionDate;
        }

        private ImportStatus SubmitVideoForUCSUpload(string file, string videoFileNameWithoutExtension, string targetFolderName)
        {
            var finalState = ImportStatus.InProgress;
            var fileName = Path.GetFileName(file);
            var session = new TalmevelSession
            {
                Title = videoFileNameWithoutExtension,
                Date = GetSessionDateFromFile(file, videoFileNameWithoutExtension),
                Videos = new TalmevelSessionVideo[] {
                    new TalmevelSessionVideo
                    {
                        // Start is the ISO 8601 duration PT0S, an offset of zero seconds.
                        Filename = new TalmevelSessionVideoFilename
                        {
                            LocalFilename = fileName,
                            Value = fileName
                        }.ToEnumerable().ToArray(),
                        Start = "PT0S",
                        Type = TalmevelSessionVideoType.Mp4
                    }
                }
            };

            // targetFolderName comes from the import state, so repeated attempts for one video
            // land in the same subfolder.
            var directory = Path.Combine(ucsWatchFolderDirectory, targetFolderName);
            if(!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            var uploadDir = new UploadDirectory(directory, talmevelSiteFQDN, talmevelFolderId);
            // Once the upload folder has left NotReady (handed to the UCS watch folder), the file
            // counts as imported and nothing is copied again.
            if (UCSUploadStatus.NotReady != uploadDir.UploadState.Status)
            {
                return ImportStatus.Completed;
            }

            // Overwriting lets a retry replace a partial copy left by an earlier attempt.
            File.Copy(file, Path.Combine(directory, fileName), true /*overwrite*/);

            // FileMode.Create truncates any earlier session file. The file is named after the
            // video, so talk.mp4 gets talk.xml.
            using (var fileStream = File.Open(Path.Combine(directory, string.Format("{0}.xml", videoFileNameWithoutExtension)), FileMode.Create))
            {
                try
                {
                    serializer.Serialize(fileStream, session);
                    finalState = ImportStatus.Completed;
                }
                catch (Exception ex)
                {
                    // A failure here is final for the video, because the caller saves Failed and
                    // later ticks skip it.
                    finalState = ImportStatus.Failed;

                    Logger.Log(EventDefinition.WindowsRecorder_VideoWatchFolderUnableToSerializeSession, ex);
                }
            }

            if (finalState == ImportStatus.Completed)
            {
                // Marked NotStarted (ready for the UCS watch folder to upload) only after both the
                // video and the session file are written.
                uploadDir.UploadState.Status = UCSUploadStatus.NotStarted;
                uploadDir.SerializeSelf();
            }

            return finalState;
        }

        public static bool TryGetDateFromSkypeSessionName(string sessionName, out DateTime date)
        {
            bool retVal = false;
            date = DateTime.UtcNow;

            // Takes everything after the first " - ", turns dots into colons so that a time
            // written as 10.27 reads as 10:27, and parses the result with the current culture.
            var dividerIndex = sessionName.IndexOf(" - ");
            if (dividerIndex >= 0)
            {
                DateTime dateTime;
                if (DateTime.TryParse(sessionName.Substring(dividerIndex + " - ".Length).Replace('.', ':'), out dateTime))
                {
                    // ToUniversalTime treats a parsed value without a time zone as local time.
                    date = dateTime.ToUniversalTime();
                    retVal = true;
                }
            }

            return retVal;
        }

        public static bool TryGetDateFromGoToMeetingSessionName(string sessionName, out DateTime date)
        {
            bool retVal = false;
            date = DateTime.UtcNow;

            // Example name "11.14.2012 10.27 AM GoToMeeting"
            var dateTimeParts = sessionName.Split(' ');
            if (dateTimeParts.Length >= 2) // The above format separates date and time with a space, but the meeting title may also be separated with a space
            {
                var datePart = dateTimeParts[0];
                var timePart = dateTimeParts[1];
                timePart = timePart.Replace('.', ':');
                DateTime dateTime;
                // If the time part fails to parse, the date still counts, at midnight, and true is
                // returned.
                if (DateTime.TryParse(datePart, out dateTime)) // Date should be at the beginning. Meeting title could be interpreted as a date if it begins with a date.
                {
                    TimeSpan time;
                    if (TimeSpan.TryParse(timePart, out time))
                    {
                        dateTime = dateTime.Add(time);
                    }

                    date = dateTime.ToUniversalTime();
                    retVal = true;
                }
            }

            return retVal;
        }

        private bool GetSkypeWatchFolder(out string watchFolder)
        {
            watchFolder = null;
            bool isValid = false;
            // A disabled folder yields false without reading either path.
            if (!SystemSettings.Default.SkypeWatchFolderEnabled)
            {
                return isValid;
            }

            // A non-empty local override wins over the system-wide path.
            if (!string.IsNullOrEmpty(Settings.Default.SkypeWatchFolderOverride))
            {
                watchFolder = Settings.Default.SkypeWatchFolderOverride;
            }
            else
            {
                watchFolder = SystemSettings.Default.SkypeWatchFolderPath;
            }

            // Skype folder may be going away.  If missing, don't bother.
            if(!string.IsNullOrEmpty(watchFolder)
                && Directory.Exists(watchFolder))
            {
                isValid = true;
            }
            
            // Callers get null whenever false is returned, never a path that failed the check.
            if(!isValid)
            {
                watchFolder = null;
            }

            return isValid;
        }

        private bool GetGoToMeetingWatchFolder(out string watchFolder)
        {
            watchFolder = null;
            bool isValid = false;
            if (!SystemSettings.Default.GoToMeetingWatchFolderEnabled)
            {
                return isValid;
            }

            if (!string.IsNullOrEmpty(Settings.Default.GoToMeetingWatchFolderOverride))
            {
                watchFolder = Settings.Default.GoToMeetingWatchFolderOverride;
            }
            else
            {
                watchFolder = SystemSettings.Default.GoToMeetingWatchFolderPath;
            }

            if (!string.IsNullOrEmpty(watchFolder)
                && Directory.Exists(watchFolder))
            {
                isValid = true;
            }

            if (!isValid)
            {
                watchFolder = null;
            }

            return isValid;
        }

        protected override void CleanupDisposableObjects()
        {
            if (null != watchFolderTimer)
            {
                // Nulling the field makes a repeated cleanup do nothing.
                watchFolderTimer.Shutdown(0);
                watchFolderTimer = null;
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }
    }
}

/*
 * On a timer, finds finished .mp4 recordings in a watch folder and queues each one for upload. For
 * each recording it copies the video into a per-recording queue folder, writes an XML session
 * description beside it and marks that folder ready. A sidecar state file next to each video,
 * named by the video's base name, records progress. Later passes skip videos marked failed or
 * completed and resume in-progress ones in the same queue folder. Settings are reloaded on every
 * pass, and nothing runs until RunInService creates the timer; disposing shuts it down.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Talmevel.LoggerLib;
using Talmevel.Recorder;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using Talmevel.Server.Services;
using Talmevel.UCSWatchFolder;
using System.Xml.Serialization;
using Talmevel.Shared.Helpers;

namespace Talmevel.SkypeWatchFolder
{
    public class SkypeWatchFolderWorker : SafeDisposable
    {
        /// <summary>
        /// Built once for TalmevelSession and reused for every session XML the worker writes.
        /// </summary>
        static XmlSerializer serializer = new XmlSerializer(typeof(TalmevelSession));

        public SkypeWatchFolderWorker()
            : base()
        {            
        }

        public void RunInService()
        {
            // The timer is given LookForSkypeMediaToUpload and the SkypeFolderInterval setting,
            // whose default is one minute.
            skypeFolderTimer = new SafeTimer(LookForSkypeMediaToUpload, Properties.Settings.Default.SkypeFolderInterval);
            skypeFolderTimer.LogExceptions = true;
        }

        /// <summary>
        /// These four fields are overwritten at the start of each pass and only hold the latest
        /// pass's values.
        /// </summary>
        private String skypeWatchFolderDirectory;
        private String ucsWatchFolderDirectory;
        private String talmevelSiteFQDN;
        private Guid talmevelFolderId;
        private SafeTimer skypeFolderTimer;

        private void LookForSkypeMediaToUpload()
        {
            // Both settings sources are reloaded so edits to configuration take effect on the next
            // pass without a restart.
            Properties.Settings.Default.Reload();
            SystemSettings.Default.Reload();

            skypeWatchFolderDirectory = GetSkypeWatchFolder();
            ucsWatchFolderDirectory = UCSWatchFolderWorker.EnsureUCSWatchFolder();
            talmevelSiteFQDN = SystemSettings.Default.Server;
            talmevelFolderId = SystemSettings.Default.UCSUploadFolderId;

            // The feature flag plus a watch folder, a queue folder and a server name are all
            // required; if any is missing, the pass does nothing.
            if (SystemSettings.Default.SkypeWatchFolderEnabled && !String.IsNullOrEmpty(skypeWatchFolderDirectory) && !String.IsNullOrEmpty(ucsWatchFolderDirectory) && !string.IsNullOrEmpty(talmevelSiteFQDN))
            {
                if (talmevelFolderId != Guid.Empty)
                {
                    if (Directory.Exists(ucsWatchFolderDirectory))
                    {
                        if (Directory.Exists(skypeWatchFolderDirectory))
                        {
                            // Only .mp4 files directly in the watch folder are considered;
                            // subfolders are ignored.
                            String[] skypeSessionsToUpload = Directory.GetFiles(skypeWatchFolderDirectory, "*.mp4", SearchOption.TopDirectoryOnly);

                            foreach (String skypeSessionFilePath in skypeSessionsToUpload)
                            {
                                // Each file has its own try, so an error on one recording is
                                // logged and the loop moves on to the next.
                                try
                                {
                                    // Recently written files are left for a later pass. With the
                                    // default 30 seconds, a file last written 10 seconds ago is
                                    // skipped, which gives the writer time to finish.
                                    if (DateTime.UtcNow - File.GetLastWriteTimeUtc(skypeSessionFilePath) > Properties.Settings.Default.MinWaitAfterLastWrite)
                                    {
                                        //talmevel state file name is the same as mp4 file except it is tagged with .panskypestate

                                        String statefilePath = Path.Combine(skypeWatchFolderDirectory, Path.GetFileNameWithoutExtension(skypeSessionFilePath) + PanSkypeState.DefaultExtension);
                                        PanSkypeState skypeState = null;

                                        // A state that reads back InProgress falls through, so an
                                        // interrupted attempt resumes with its stored
                                        // TargetFolderName.
                                        if (File.Exists(statefilePath) && PanSkypeState.TryDeserialize(statefilePath, out skypeState))
                                        {
                                            if (skypeState.Status != PanSkypeStatus.InProgress)
                                            {
                                                continue;
                                            }
                                        }

                                        // With no readable state, a new InProgress state is saved
                                        // before any copying. A stop after this point resumes in
                                        // the same queue folder rather than a new one.
                                        if (skypeState == null)
                                        {
                                            skypeState = new PanSkypeState(PanSkypeStatus.InProgress);
                                            skypeState.SerializeSelf(statefilePath);
                                        }

                                        // sessionName is the base name, used as the title and the
                                        // XML name; sessionFile keeps the .mp4 extension and is
                                        // the name used in the queue folder.
                                        String sessionName = Path.GetFileNameWithoutExtension(skypeSessionFilePath);
                                        String sessionFile = Path.GetFileName(skypeSessionFilePath);

                                        // One presentation video starting at offset "PT0S", an ISO
                                        // 8601 duration of zero seconds.
                                        TalmevelSession talmevelSession = new TalmevelSession()
                                        {
                                            Title = sessionName,
                                            Date = GetDateFromSkypeSessionName(sessionName),
                                            Videos = new TalmevelSessionVideo[] 
                                            { 
                                                new TalmevelSessionVideo(){ Filename = LanguageHelpers.ToEnumerable(new TalmevelSessionVideoFilename(){ LocalFilename = sessionFile, Value = sessionFile }).ToArray(), Start = "PT0S", Type = TalmevelSessionVideoType.Presentation }
                                            }
                                        };

                                        //Create UCS Upload Session
                                        String ucsSessionFolder = Path.Combine(ucsWatchFolderDirectory, skypeState.TargetFolderName);

                                        if (!Directory.Exists(ucsSessionFolder))
                                        {
                                            Directory.CreateDirectory(ucsSessionFolder);
                                        }

                                        UploadDirectory ucsSession = new UploadDirectory(ucsSessionFolder, talmevelSiteFQDN, talmevelFolderId);

                                        // A queue folder that is no longer NotReady counts as
                                        // already handed over. The video is marked Completed
                                        // without being copied again.
                                        if (ucsSession.UploadState.Status != UCSUploadStatus.NotReady)
                                        {
                                            skypeState.Status = PanSkypeStatus.Completed;
                                            skypeState.SerializeSelf(statefilePath);
                                            continue;
                                        }

                                        // Overwriting replaces a partial copy left by an
                                        // interrupted pass. A failed copy throws to the outer
                                        // catch, which leaves the state InProgress so the next
                                        // pass retries.
                                        File.Copy(skypeSessionFilePath, Path.Combine(ucsSessionFolder, sessionFile), true);

                                        // FileMode.Create truncates any XML left from an earlier
                                        // attempt.
                                        using (FileStream serializedUCSStream = File.Open(Path.Combine(ucsSessionFolder, String.Format("{0}.xml", sessionName)), FileMode.Create))
                                        {                                          
                                            try
                                            {                                                  
                                                serializer.Serialize(serializedUCSStream, talmevelSession);
                                                
                                                skypeState.Status = PanSkypeStatus.Completed;                                                                                                
                                            }
                                            catch(Exception sessionException)
                                            {
                                                // Failed is final: later passes see a non-InProgress
                                                // state and skip this video.
                                                skypeState.Status = PanSkypeStatus.Failed;
                                                Logger.Log(EventDefinition.WindowsRecorder_SkypeWatchFolderUnableToSerializeSession, sessionException);
                                            }
                                        }

                                        // The queue folder is set NotStarted (ready to upload) before
                                        // the state file records Completed. If the process stops
                                        // between the two writes, the next pass reaches the NotReady
                                        // check above and finishes without a second copy.
                                        if (skypeState.Status == PanSkypeStatus.Completed)
                                        {
                                            ucsSession.UploadState.Status = UCSUploadStatus.NotStarted;
                                            ucsSession.SerializeSelf();
                                        }

                                        // Saved whether the outcome is Completed or Failed.
                                        skypeState.SerializeSelf(statefilePath);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The file path is logged with the exception so the failing
                                    // recording can be identified.
                                    Logger.LogSafe(EventDefinition.WindowsRecorder_SkypeWatchFolderError, skypeSessionFilePath, ex);
                                }
                            }                                                        
                        }
                    }   
                }
            }
        }

        private DateTime GetDateFromSkypeSessionName(String sessionName)
        {
            // Current UTC time is the fallback when the name has no separator or the text after it
            // does not parse.
            DateTime datetime = DateTime.UtcNow;
            int dateTimeSeperatorIndex = sessionName.IndexOf(" - ");            

            DateTime datetimeResult;
            // Parses the text after the first " - ", with dots turned into colons so a name ending
            // "Team sync - 10.30" parses as 10:30. TryParse uses the current culture, and the
            // result is converted from local time to UTC.
            if (dateTimeSeperatorIndex >= 0 && DateTime.TryParse(sessionName.Substring(dateTimeSeperatorIndex+" - ".Length).Replace('.', ':'), out datetimeResult))
            {
                datetime = datetimeResult.ToUniversalTime();
            }            

            return datetime;
        }

        private String GetSkypeWatchFolder()
        {
            String resultWatchFolder = null;

            // A non-empty override setting wins; its default is empty, so the path from
            // SystemSettings is normally used.
            if (!String.IsNullOrEmpty(Properties.Settings.Default.SkypeWatchFolderOverride))
            {
                resultWatchFolder = Properties.Settings.Default.SkypeWatchFolderOverride;
            }
            else
            {
                resultWatchFolder = SystemSettings.Default.SkypeWatchFolderPath;
            }

            return resultWatchFolder;
        }

        #region SafeDisposable Implementation

        /// <summary>
        ///     This is the main cleanup function of the SafeDisposable class.  You should put all
        ///     of the code relating to cleaning up more complex managed objects in this method (usually disposing them) that have to happen deterministically when this object is
        ///     to be disposed.
        /// </summary>
        protected override void CleanupDisposableObjects()
        {
            // The field is cleared after shutdown so a repeated cleanup skips the timer.
            if (skypeFolderTimer != null)
            {
                skypeFolderTimer.Shutdown(0);
                skypeFolderTimer = null;
            }
        }

        protected override void CleanupUnmanagedResources()
        {
            // The worker holds no unmanaged resources directly.
            return;
        }
        #endregion
    }
}

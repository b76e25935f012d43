namespace Talmevel.UCSWatchFolder
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using Talmevel.Common;
    using Talmevel.Common.SafeTimer;
    using Talmevel.LoggerLib;
    using EventDefinition = Talmevel.LoggerLib.EventDefinition;
    using Talmevel.Log.Application;
    using Talmevel.Recorder;
    using Talmevel.Recorder.RecorderService;
    using Talmevel.UCSUploader;
    using Properties;
    using Talmevel.Recorder.Properties;

    /// <summary>
    /// Scans the watch folder on a timer. Each subdirectory is tracked through its own state file,
    /// and its retry, upload and delete steps are driven from that file.
    /// </summary>
    public class UCSWatchFolderWorker : SafeDisposable
    {
        static UCSWatchFolderWorker()
        {
            // Ensure that all recorders created go through these checks, rather than just the service
            Talmevel.Recorder.Common.EnforceValidationOfServerCertificates();
        }

        private SafeTimer watchFolderTimer;

        #region Application State
        private string watchFolderDirectory;
        private string talmevelSiteFQDN;
        private Guid talmevelFolderId;
        private Cookie authCookie;
        private Talmevel.Recorder.RecorderService.Recorder recorderService;
        #endregion

        #region Setup
        public UCSWatchFolderWorker()
        {
        }

        public void RunInService()
        {
            // The interval is read once, here. The Reload calls in the callback do not change how
            // often the timer fires.
            watchFolderTimer = new SafeTimer(LookForUCSMediaToUpload, Properties.Settings.Default.WatchFolderInterval);

            // Set this to true so that whoever is running the service will be able to see the error
            // in NLog CriticalTraffic
            watchFolderTimer.LogExceptions = true;
        }
        #endregion

        #region Watch Folder
        /// <summary>
        /// Returns the path to the watch folder if it exists and can be created if needed
        /// </summary>
        public static string EnsureUCSWatchFolder()
        {
            string ucsWatchFolder = Path.Combine(Talmevel.Recorder.Common.GetRecordingFolder(), Properties.Settings.Default.WatchFolderName);

            try
            {
                if (!Directory.Exists(ucsWatchFolder))
                {
                    Talmevel.Common.Win32.CreateDirectory(ucsWatchFolder);
                }
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_EnsureUCSWatchFolder_Exception, ucsWatchFolder, e);
                // Null tells the caller the folder is unusable, and LookForUCSMediaToUpload skips
                // the scan on a null path.
                ucsWatchFolder = null;
            }

            return ucsWatchFolder;
        }

        /// <summary>
        /// Safe timer constructor needs a return type of void
        /// </summary>
        private void LookForUCSMediaToUpload()
        {
            // Reloaded on every tick so that configuration changes take effect without restarting
            // the service.
            Properties.Settings.Default.Reload();
            SystemSettings.Default.Reload();
            // this isn't changed for the service, even if the GUI target data is changed
            talmevelSiteFQDN = SystemSettings.Default.Server;
            talmevelFolderId = SystemSettings.Default.UCSUploadFolderId;

            // Get the path for the Watch Folder
            watchFolderDirectory = EnsureUCSWatchFolder();

            // UCSWatchFolderEnabled is the only hard configuration requirement
            // Also require what we'll need to actually do the upload. Users may not have specified a folder ...
            // but they absolutely must specify a server
            if (SystemSettings.Default.UCSWatchFolderEnabled && !string.IsNullOrEmpty(talmevelSiteFQDN))
            {
                // Don't proceed if destination directory is not specified (but we'll let the UploadDirectory be created)
                // Don't proceed if watch folder doesn't exist
                if (talmevelFolderId != Guid.Empty && !string.IsNullOrEmpty(watchFolderDirectory) && Directory.Exists(watchFolderDirectory))
                {
                    // Only immediate subdirectories are considered. Files placed directly in the
                    // watch folder are ignored.
                    IEnumerable<string> childDirectories = Directory.EnumerateDirectories(watchFolderDirectory);
                    var directoryDataList = new List<UploadDirectory>();

                    // Check whether each child directory should be uploaded/is being uploaded...
                    foreach (var child in childDirectories)
                    {
                        UploadDirectory validDirectory = ProcessDirectory(child);
                        {
                            if (validDirectory != null)
                            {
                                directoryDataList.Add(validDirectory);
                            }
                        }
                    }

                    // ...then actually do the uploads
                    foreach (var childDirectory in directoryDataList)
                    {
                        try
                        {
                            // A failing upload is logged and does not stop the remaining
                            // directories in this pass.
                            AttemptUpload(childDirectory);
                        }
                        catch (Exception e)
                        {
                            Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_LookForUCSMediaToUpload_Exception, childDirectory.Directory, e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether the directory specified should be uploaded on this scan of the watch folder
        /// </summary>
        /// <param name="directory">path to directory to check</param>
        /// <returns>UploadDirectory if data is present and we should do work on this directory, null if this directory shouldn't be upload periodically (e.g. the service shouldn't consider this directory)</returns>
        private UploadDirectory ProcessDirectory(string directory)
        {
            UploadDirectory uploadDirectory = null;

            try
            {
                // The first time a directory is seen, its constructor writes a state file. If
                // construction throws, the directory is skipped until the next tick.
                uploadDirectory = new UploadDirectory(directory, talmevelSiteFQDN, talmevelFolderId);
            }
            catch (Exception e)
            {
                Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_ConsiderDirectoryForUpload_Exception, directory, e);
            }

            if (uploadDirectory != null)
            {
                // Confirm that destinations server matches
                if (!String.Equals(uploadDirectory.UploadState.TalmevelSiteFQDN, talmevelSiteFQDN, StringComparison.InvariantCultureIgnoreCase))
                {
                    // A directory aimed at another server is skipped on every pass until the
                    // server setting matches again. The warning is logged only if that directory
                    // still had work pending.
                    if (uploadDirectory.UploadState.Status == UCSUploadStatus.NotStarted ||
                        uploadDirectory.UploadState.Status == UCSUploadStatus.InProgress)
                    {
                        Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_ConsiderDirectoryForUpload_WrongServer, directory, uploadDirectory.UploadState.TalmevelSiteFQDN, talmevelSiteFQDN);
                    }
                    uploadDirectory = null;
                }
            }

            if (uploadDirectory != null)
            {
                switch (uploadDirectory.UploadState.Status)
                {
                    // Neither status is ever picked up here. Something else must move a NotReady
                    // directory forward.
                    case UCSUploadStatus.NotReady:
                    case UCSUploadStatus.PermaFailed:
                        uploadDirectory = null;
                        break;

                    case UCSUploadStatus.Completed:
                        // Delete completed uploads after some period of time elapses (DeleteCompletedDirectoryDelay)
                        if ((DateTime.UtcNow - uploadDirectory.UploadState.LastAttemptTimeUtc > Properties.Settings.Default.DeleteCompletedDirectoryDelay)
                            && (Properties.Settings.Default.DeleteCompletedDirectoryDelay != TimeSpan.Zero))
                        {
                            DeleteCompletedDirectory(uploadDirectory);
                        }
                        uploadDirectory = null;
                        break;

                    // Let uploads proceed concurrently on redundant machines to avoid recovery and resume mechanisms
                    case UCSUploadStatus.NotStarted:
                    case UCSUploadStatus.Failed:
                    case UCSUploadStatus.InProgress:
                        // Includes InProgress, so a directory left InProgress by a crash is
                        // retried once DelayBetweenAttempts (default 15 s) has passed since its
                        // last timestamp.
                        if (DateTime.UtcNow - uploadDirectory.UploadState.LastAttemptTimeUtc < Properties.Settings.Default.DelayBetweenAttempts)
                        {
                            uploadDirectory = null;
                        }
                        break;

                    default:
                        Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_ConsiderDirectoryForUpload_BadStatus, uploadDirectory.UploadState.Status.ToString(), directory);
                        uploadDirectory = null;
                        break;
                }
            }
             
            return uploadDirectory;
        }

        /// <summary>
        /// Tries to upload a single upload-eligible directory.
        /// </summary>
        /// <param name="uploadDirectory">Directory to upload</param>
        private bool AttemptUpload(UploadDirectory uploadDirectory)
        {
            // The check runs before the increment. With MaxAttempts 5, counts 0 through 5 pass, so
            // up to six uploads run before PermaFailed. Failed logins do not increase the count.
            if (uploadDirectory.UploadState.AttemptCount > Properties.Settings.Default.MaxAttempts)
            {
                uploadDirectory.UploadState.Status = UCSUploadStatus.PermaFailed;
            }
            else
            {
                // Stamped before the server check, so the retry delay also applies when login or
                // folder validation fails.
                uploadDirectory.UploadState.LastAttemptTimeUtc = DateTime.UtcNow;
                uploadDirectory.UploadState.Status = UCSUploadStatus.InProgress;
            }
            
            // Track progress for restarts
            uploadDirectory.SerializeSelf();

            // The InProgress status is already on disk at this point, so a crash during the upload
            // leaves a state that ProcessDirectory will retry.
            if(uploadDirectory.UploadState.Status == UCSUploadStatus.InProgress && ValidateServerAccess())
            {
                // Track progress for restarts
                uploadDirectory.UploadState.AttemptCount++;
                // The count is saved before the upload starts, so an upload interrupted by a crash
                // still counts against MaxAttempts.
                uploadDirectory.SerializeSelf();

                Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_AttemptUpload_StartingUpload, uploadDirectory.Directory, talmevelSiteFQDN, talmevelFolderId);
                var completedUploads = this.PeformUpload(uploadDirectory);

                // Completed needs every session to be Complete. An empty list also gives
                // Completed, because All is true for no elements.
                uploadDirectory.UploadState.Status = completedUploads.All(upload => upload.State == Talmevel.Data.Core.Models.UploadStatus.Complete) ? UCSUploadStatus.Completed : UCSUploadStatus.Failed;

                // Track progress for restarts
                Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_AttemptUpload_UploadDone, uploadDirectory.Directory, talmevelSiteFQDN, talmevelFolderId, uploadDirectory.UploadState.Status.ToString());
                // Stamped again after the upload, so both DelayBetweenAttempts and
                // DeleteCompletedDirectoryDelay count from the end of the upload.
                uploadDirectory.UploadState.LastAttemptTimeUtc = DateTime.UtcNow;
                uploadDirectory.SerializeSelf();
            }

            return uploadDirectory.UploadState.Status == UCSUploadStatus.Completed;
        }

        private List<SessionUpload> PeformUpload(UploadDirectory uploadDirectory)
        {
            // authCookie is non-null here, because this only runs after ValidateServerAccess
            // returned true, and that requires a cookie.
            return new UCSUploadWorker(talmevelSiteFQDN, authCookie.Value, uploadDirectory.Directory, talmevelFolderId).AttemptUploads().Select(tuple => tuple.Item2).ToList();
        }

        private void DeleteCompletedDirectory(UploadDirectory uploadDirectory)
        {
            Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_DeleteCompletedDirectory_Starting, uploadDirectory.Directory);

            //gets a dict of manifest : referenced file. This is more explicit than the list of state (what 
            //UCSUploadProcesses know)
            var manifestToReferencedFile = UCSUploadWorker.GetReferencedFilesByManifest(uploadDirectory.Directory);

            // Don't delete if all files can't be deleted
            int filesNotDeleted = 0;
            var referencedFilesRelativeToManifests = manifestToReferencedFile.SelectMany(keyValue => keyValue.Value);

            foreach (var file in referencedFilesRelativeToManifests)
            {
                var fullPathToReferencedFile = Path.Combine(uploadDirectory.Directory, file);
                // Skips referenced paths that resolve outside the upload directory, such as
                // "..\other\a.mp4", so those files are left in place.
                if (!IsPathInsideDirectory(uploadDirectory.Directory, fullPathToReferencedFile))
                {
                    continue;
                }

                if (!DeleteFile(fullPathToReferencedFile))
                {
                    filesNotDeleted++;
                }
            }

            // Manifests are removed only after all of their referenced files are gone. After a
            // partial failure, a later pass can still list the remaining files.
            if (filesNotDeleted == 0)
            {
                foreach (string manifest in manifestToReferencedFile.Keys)
                {
                    if (!DeleteFile(manifest))
                    {
                        filesNotDeleted++;
                    }
                }
            }

            // if deletion fails silently, there could be residue computer stuff like DS_Store, Desktop.ini, Thumbs.db
            if (filesNotDeleted == 0)
            {
                try
                {
                    // Also removes the state file, so the directory drops out of tracking.
                    Talmevel.Common.Win32.DeletePath(uploadDirectory.Directory);
                }
                catch (Exception e)
                {
                    Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_DeleteCompletedDirectory_Exception, uploadDirectory.Directory, e);
                }
            }

            Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_DeleteCompletedDirectory_Ending, uploadDirectory.Directory, filesNotDeleted);
        }

        private static bool IsPathInsideDirectory(string directory, string path)
        {
            try
            {
                // The trailing separator stops "C:\Rec\A" from matching "C:\Rec\AB\x". The
                // case-insensitive compare suits Windows paths.
                string basePath = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A path that GetFullPath rejects counts as outside, so the file is skipped, not
                // deleted.
                return false;
            }
        }

        private bool DeleteFile(string file)
        {
            var success = true;

            try
            {
                // A file that is already missing counts as deleted.
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            catch (Exception e)
            {
                // Treat this as a critical error into NLog for Traffic 
                // Don't throw and leave up to caller (e.g. someone manually deleted 1/3 streams?)
                success = false;
                Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_DeleteFile_Exception, file, e);
            }
            return success;
        }
        #endregion

        #region Server Access
        /// <summary>
        /// Indicates if the service has access to the server. This may involve logging in.
        /// </summary>
        /// <returns>True if access looks good!</returns>
        private bool ValidateServerAccess()
        {
            bool confirmed = false;

            // If we don't have a close-to-valid cookie (within a day), or the cookie is for a different Server than what we're targeting, log in
            if (authCookie == null || authCookie.Expires - DateTime.Now < TimeSpan.FromDays(1) || !String.Equals(authCookie.Domain, talmevelSiteFQDN, StringComparison.InvariantCultureIgnoreCase))
            {
                // Clear auth cookie in case our re-login fails
                authCookie = null;

                Cookie newAuthCookie = LoginToServer();
                if (newAuthCookie != null)
                {
                    authCookie = newAuthCookie;
                }
            }

            // Ensure that the manifest folder exists before we do anything with manifests
            if (authCookie != null && recorderService != null)
            {
                try
                {
                    // recorderService is set by LoginToServer. Without a login, confirmed stays
                    // false and the upload is not attempted.
                    confirmed = recorderService.ConfirmFolderExists(talmevelFolderId);
                    if (!confirmed)
                    {
                        Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_ValidateServerAccess_NoFolder, talmevelFolderId, talmevelSiteFQDN);

                        // Clear any bad config - we'll re-pull folders on the next pass
                        talmevelFolderId = Guid.Empty;
                        // Saved to disk so the next tick reloads Guid.Empty, and
                        // LookForUCSMediaToUpload then skips all uploads until a folder is
                        // configured again.
                        SystemSettings.Default.UCSUploadFolderId = Guid.Empty;
                        SystemSettings.Default.UCSUploadFolderName = null;
                        SystemSettings.Default.Save();
                    }
                }
                catch (Exception e)
                {
                    // An exception leaves confirmed false, so the attempt is not counted and the
                    // directory waits for DelayBetweenAttempts.
                    Logger.LogSafe(EventDefinition.UCSWatchFolderWorker_ValidateServerAccess_Exception, talmevelFolderId, talmevelSiteFQDN, e);
                }
            }

            return confirmed;
        }

        private Cookie LoginToServer()
        {
            Cookie loginCookie = null;
            // Passed out, so each login replaces recorderService, and that instance is used
            // afterwards for folder checks.
            if (Talmevel.Recorder.Common.LoginAsUploadService(talmevelSiteFQDN, out recorderService).LoginSuccess)
            {
                loginCookie = Talmevel.Recorder.Common.GetLoginCookie(recorderService);
            }

            return loginCookie;
        }
        #endregion

        #region Cleanup
        protected override void CleanupDisposableObjects()
        {
            if (watchFolderTimer != null)
            {
                watchFolderTimer.Shutdown(0);
                watchFolderTimer = null;
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }
        #endregion
    }
}

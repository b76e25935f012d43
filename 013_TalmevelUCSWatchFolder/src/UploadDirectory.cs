namespace Talmevel.UCSWatchFolder
{
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Model for a given directory that the UCSWatchFolderWorker will try to upload
    /// </summary>
    public class UploadDirectory
    {
        /// <summary>
        /// The file extension for the Talmevel UCS upload state file
        /// </summary>
        private const string stateFileExt = ".ucsUploadState";

        /// <summary>
        /// Path to the directory to upload
        /// </summary>
        public string Directory { get; private set; }

        /// <summary>
        /// Upload state - is it ready? When was the last attempt?
        /// </summary>
        public UCSUploadState UploadState { get; set; }

        #region Setup
        /// <summary>
        /// Creates an UploadDirectory object with the minimum required data
        /// </summary>
        private UploadDirectory()
        {
        }

        /// <summary>
        /// Creates an UploadDirectory object with a path to the directory and reads the saved UploadState if it exists
        /// </summary>
        /// <param name="directory">path to the directory to upload</param>
        /// <param name="talmevelSiteFQDN">Desired site</param>
        /// <param name="talmevelFolderId">Desired folder</param>
        public UploadDirectory(string directory, string talmevelSiteFQDN, Guid talmevelFolderId)
        {
            Directory = directory;

            UCSUploadState uploadState;
            // The state file lives inside the directory it describes. It is found again after a
            // restart and removed when the directory is deleted.
            if (UCSUploadState.TryDeserialize(GetStateFilePath(), out uploadState))
            {
                UploadState = uploadState;
            }
            else
            {
                // The new state is written at once, so the next scan reads it from disk instead of
                // creating it again. Until its status leaves NotReady, the directory is not
                // uploaded.
                UploadState = UCSUploadState.GenerateUploadStateForNewDirectory(talmevelSiteFQDN, talmevelFolderId);
                SerializeSelf();
            }
        }
        #endregion

        /// <summary>
        /// Writes UploadState to disk for future reference and recover
        /// </summary>
        public void SerializeSelf()
        {
            UploadState.SerializeSelf(GetStateFilePath());
        }

        /// <summary>
        /// Gets the path to the state file where the UploadState gets written
        /// </summary>
        /// <returns>The path to the state file</returns>
        private string GetStateFilePath()
        {
            // Named after the last path segment. For example, "C:\Rec\UCSUploads\Lecture1" gives
            // "C:\Rec\UCSUploads\Lecture1\Lecture1.ucsUploadState". A trailing separator would
            // give just ".ucsUploadState".
            string stateFileName = string.Format("{0}{1}", Directory.Split(Path.DirectorySeparatorChar).Last(), stateFileExt);
            return Path.Combine(Directory, stateFileName);
        }
    }
}

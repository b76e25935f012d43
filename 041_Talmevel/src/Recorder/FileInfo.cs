using System;
using System.IO;
using Talmevel.Common;

namespace Talmevel.Recorder
{
    /// <summary>
    /// A file of a recording (a stream's media, histogram or event file) with its upload state, as the manifest
    /// keeps it.
    /// </summary>
    [Serializable]
    public class FileInfo
    {
        public string FilePath { get; set; }

        public FileUploadStatus FileUploadStatus { get; set; }

        public FileDestination Destination { get; set; }

        public FileType FileType { get; set; }

        /// <summary>
        /// The encoded bitrate of a media rendition; null for other files.
        /// </summary>
        public int? BitRate { get; set; }

        /// <summary>
        /// The length of the file in bytes when last synchronized.
        /// </summary>
        public long Length { get; set; }

        /// <summary>
        /// Renames the file on disk, replacing oldValue by newValue in its file name (not in its folder), and follows
        /// it. A file that is not there is only renamed in the manifest.
        /// </summary>
        public void MoveBySubString(string oldValue, string newValue)
        {
            string directory = Win32.GetDirectoryName(FilePath);
            string newPath = Win32.PathCombine(directory, Win32.GetFileName(FilePath).Replace(oldValue, newValue));

            if (newPath != FilePath && Win32.FileExists(FilePath))
            {
                Win32.MovePath(FilePath, newPath, true);
            }

            FilePath = newPath;
        }

        /// <summary>
        /// Reads the file's length from disk (0 if it is not there).
        /// </summary>
        public void Synchronize()
        {
            var info = new System.IO.FileInfo(FilePath);
            Length = info.Exists ? info.Length : 0;
        }
    }
}

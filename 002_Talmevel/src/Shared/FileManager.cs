/*
 * Implements IFileManager by handing file and directory work to System.IO and to the Win32 and
 * Win32Framework helpers, one call per method, with no shared state. Streams it opens belong to
 * the caller to dispose.
 */
using Talmevel.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;

namespace Talmevel.Shared
{
    public class FileManager : IFileManager
    {
        public long GetFileLength(string filePath)
        {
            return new FileInfo(filePath).Length;
        }
        /// <summary>
        /// A file that exists but is empty counts as missing, and any exception while inspecting
        /// the path returns false.
        /// </summary>
        public bool FileExists(string filePath)
        {
            bool exists = true;
            try
            {
                FileInfo fileInfo = new FileInfo(filePath);

                exists = fileInfo.Exists && fileInfo.Length > 0;
            }
            catch
            {
                exists = false;
            }
            return exists;
        }
        public bool DirectoryExists(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        public void CreateDirectory(string directoryPath)
        {
            Win32.CreateDirectory(directoryPath);
        }

        /// <summary>
        /// The true flag deletes all contents recursively.
        /// </summary>
        public void DeleteDirectory(string directoryPath)
        {
            Directory.Delete(directoryPath, true);
        }

        public void SetFullControl(string directoryPath, SecurityIdentifier securityIdentifier)
        {
            // Full control goes to the account given by securityIdentifier.
            Win32Framework.SetFullControl(directoryPath, securityIdentifier);
        }

        /// <summary>
        /// Returns the immediate subfolders of recordingPath plus folders two levels below its user
        /// subfolder: for root R and subfolder U, both R/A and R/U/user1/rec1 are listed. R/U
        /// itself also appears among the first-level entries when present.
        /// </summary>
        public IEnumerable<string> GetRecordingDirectories(string recordingPath, string userRecordingSubFolerName)
        {
            // Grab a listing of direct subfoldes. This should be created via an upload task.
            // Grab a listing of two levels of subfolders. This is the expected path for profiled recordings.

            List<string> recordingFolders = Win32.GetDirectories(recordingPath, "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase).ToList();
            recordingFolders.AddRange(Win32.GetDirectories(Win32.PathCombine(recordingPath, userRecordingSubFolerName), "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase)
                .SelectMany(userDir => Win32.GetDirectories(userDir, "*", SearchOption.TopDirectoryOnly, StringComparison.InvariantCultureIgnoreCase), (userDir, recordingDir) => recordingDir));

            return recordingFolders;
        }

        /// <summary>
        /// The 4096 is the FileStream buffer size in bytes.
        /// </summary>
        public System.IO.Stream GetFileStream(string filePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare, FileOptions fileOptions)
        {
            return new System.IO.FileStream(filePath 
                                            ,fileMode
                                            ,fileAccess
                                            ,fileShare
                                            ,4096
                                            ,fileOptions);
        }

        public void Delete(string path)
        {      
            System.IO.File.Delete(path);
        }

        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            // When overwrite is false, File.Copy throws if the destination exists.
            System.IO.File.Copy(sourceFileName, destFileName, overwrite);
        }
    }
}

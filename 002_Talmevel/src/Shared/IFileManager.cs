/*
 * Declares file and directory operations: existence checks, file length, creating and deleting,
 * copying, opening streams with explicit mode, access, sharing and options, granting a security
 * identifier full control, and listing recording directories under a path.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;

namespace Talmevel.Shared
{
    public interface IFileManager
    {
        long GetFileLength(string filePath);
        bool FileExists(string filePath); 
        bool DirectoryExists(string directoryPath);
        void CreateDirectory(string directoryPath);
        void DeleteDirectory(string directoryPath);
        void SetFullControl(string directoryPath, SecurityIdentifier securityIdentifier);
        IEnumerable<string> GetRecordingDirectories(string recordingPath, string userRecordingSubFolerName);
        Stream GetFileStream(string filePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare, FileOptions fileOptions);
        void Delete(string path);
        void Copy(string sourceFileName, string destFileName, bool overwrite);
    }
}

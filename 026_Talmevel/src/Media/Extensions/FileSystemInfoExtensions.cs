/*
 * Path helpers for FileSystemInfo: one finds the folder above a file or folder, and one tests
 * whether a folder holds a path by comparing path segments.
 */
using System;
using System.IO;

namespace Talmevel.Media.Extensions
{
    public static class FileSystemInfoExtensions
    {
        public static DirectoryInfo GetParentFolder(this FileSystemInfo fsInfo)
        {
            DirectoryInfo folderInfo = null;
            // These are exact type checks, so any other FileSystemInfo subclass returns null.
            if (fsInfo.GetType() == typeof(DirectoryInfo))
            {
                folderInfo = ((DirectoryInfo)fsInfo).Parent;
            }
            else if (fsInfo.GetType() == typeof(FileInfo))
            {
                folderInfo = ((FileInfo)fsInfo).Directory;
            }
            return folderInfo;
        }

        public static bool Contains(this DirectoryInfo folder, FileSystemInfo file, StringComparison stringComparison)
        {
            bool contains = false;
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }
            // Trailing separators are trimmed from the folder only, so C:\a\b\ and C:\a\b give the
            // same segments.
            string[] parentFolders = folder.FullName.TrimEnd('\\', '/').Split('\\', '/');
            string[] childFolders = file.FullName.Split('\\', '/');

            // The path must have more segments than the folder. For folder C:\a\b (3 segments),
            // C:\a\b\c.txt (4) is compared segment by segment and gives true, while C:\a\b itself
            // gives false.
            if (childFolders.Length > parentFolders.Length)
            {
                contains = true;
                for (int i = 0; i < parentFolders.Length; i++)
                {
                    if (String.Compare(parentFolders[i], childFolders[i], stringComparison) != 0)
                    {
                        contains = false;
                        break;
                    }
                }
            }

            return contains;
        }
    }
}

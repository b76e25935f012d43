/*
 * Static file and stream utilities. They compare streams byte by byte, copy streams in chunks,
 * gunzip to a file, rewrite strings into usable file-system names, launch an elevated process,
 * read a bitrate out of dotted file names, and delete old files and folders under a directory.
 * GUnzipFile pushes a GZipStream through CopyStreamToStream. FilenameHasBitrate and
 * FindMaxBitrateFilename both rely on GetBitrateFromFilename. The cleanup recurses depth-first and
 * uses its boolean result to decide whether each subdirectory may be removed. The only shared
 * state is the character set and truncation length used by EscapeFileSystemName.
 */
using Talmevel.Log.Application;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Talmevel.Common;
using Talmevel.Common.Helpers;

namespace Talmevel.Shared.Helpers
{
    public static class FileHelpers
    {
        /// <summary>
        /// Both streams are consumed from their current positions. The result is true only if every
        /// byte matches and both end together. For example, "ab" against "abc" reads -1 against 'c'
        /// on the third step and returns false.
        /// </summary>
        public static bool CompareStreams(Stream first, Stream second)
        {
            int firstAsByte = -1;
            int secondAsByte = -1;

            // The loop runs at least once, so two empty streams both give -1 and compare equal.
            do
            {
                firstAsByte = first.ReadByte();
                secondAsByte = second.ReadByte();
            } while (firstAsByte == secondAsByte && firstAsByte != -1);

            return firstAsByte == secondAsByte;
        }

        public static bool IsFolder(string path)
        {
            // The path is passed through ChkExpect.PathExists before its attributes are read.
            ChkExpect.PathExists(path, nameof(path));
            return File.GetAttributes(path).HasFlag(FileAttributes.Directory);
        }

        public static bool IsFile(string path)
        {
            // Any path that is not a directory counts as a file here.
            return !IsFolder(path);
        }

        public const string QuestionListFolderName = "question-lists";
        public const string ASRCaptionFolderName = "asr-caption";
        public const string OCROutputFolderName = "ocr-output";
        public const string CaptionFolderName = "captions";
        public const string AudioDescriptionFolderName = "audio-descriptions";

        public static class SSF
        {
            /// <summary>
            /// Returns a composite format with a {0} slot for the base name. For "video", the
            /// chunked form gives "video/manifest.xml" and the other gives "video.ism/manifest".
            /// </summary>
            public static string GetISMFormatString(bool isInChunkedFormat)
            {
                const string defaultFormat = "{0}.ism/manifest";
                const string ssfLocalFormat = "{0}/manifest.xml";
                return isInChunkedFormat ? ssfLocalFormat : defaultFormat;
            }
        }

        /// <summary>
        /// Copy all data from a stream to another stream
        /// </summary>
        /// <param name="pInput">Stream read from</param>
        /// <param name="pOutput">stream written to</param>
        /// <param name="chunkSize">Chunk size for reads</param>
        public static void CopyStreamToStream(Stream pInput, Stream pOutput, int chunkSize = 65536)
        {
            byte[] data = new byte[chunkSize];
            while (true)
            {
                // Read may return fewer bytes than asked for. Only the iCount bytes actually read
                // are written, and a return of 0 marks the end. With chunkSize 0 the first Read
                // returns 0, so nothing is copied.
                int iCount = pInput.Read(data, 0, chunkSize);
                if (iCount == 0)
                {
                    break;
                }
                pOutput.Write(data, 0, iCount);
            }
        }

        public static void GUnzipFile(string inputFilename, string outputFilename)
        {
            // Disposal runs in reverse order. The GZipStream is created with leaveOpen false, so
            // it also closes the input stream. FileMode.Create overwrites any existing output
            // file.
            using (FileStream inputStream = Win32.FileOpen(inputFilename, FileMode.Open, FileAccess.Read, FileShare.Read, Win32.API.EFileAttributes.Archive))
            using (GZipStream gzipStream = new GZipStream(inputStream, CompressionMode.Decompress, false))
            using (FileStream outputStream = new FileStream(outputFilename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                FileHelpers.CopyStreamToStream(
                    gzipStream,
                    outputStream,
                    65536);
            }
        }
        /// <summary>
        /// Converts a long value into a string displaying the approximate
        /// number of megabytes contained within that value.
        /// </summary>
        /// <param name="lValue">Value to display</param>
        /// <returns>String value containing the value converted to megabytes</returns>
        public static string DisplayAsMB(long lValue)
        {
            // This uses decimal megabytes with integer division, so 1,999,999 shows as "1MB" and
            // any value under 1,000,000 shows as "0MB".
            return string.Format("{0}MB", lValue / 1000000);
        }
        #region EscapeFileSystemName

        /// <summary>
        /// These characters are replaced by '_' in EscapeFileSystemName. The set combines the
        /// explicit list with the platform's invalid path characters.
        /// </summary>
        static HashSet<char> s_hshInvalidChars =
            new HashSet<char>(new List<char>()
            {
                '#',
                '%',
                '\\',
                '/',
                ':',
                '*',
                '?',
                ',',
                '&'
            }.Concat(System.IO.Path.GetInvalidPathChars()));
        /// <summary>
        /// This is the maximum number of original characters kept when truncation is requested,
        /// before the "---" and hash suffix are added.
        /// </summary>
        static int s_FileSystemTruncateLength = 150;

        /// <summary>Replace characters that are invalid file system characters, and truncate names
        /// of excessive lengths.</summary>
        /// <param name="bTruncate">If true, truncate long names, otherwise allow much
        /// longer file system names.</param>
        public static string EscapeFileSystemName(this string filename, bool bTruncate)
        {
            // Passing true for appendHashIfModified means any replaced or truncated name gets the
            // hash suffix.
            return EscapeFileSystemName(filename, bTruncate, true);
        }

        /// <summary>
        /// A null filename throws NullReferenceException at the Length read. With truncation, a
        /// 200-character name keeps 150 escaped characters, then gets "---", "_" and 8 hash
        /// characters, for 162 in total. The extra 12 capacity reserved below covers exactly that
        /// suffix. "a:b" becomes "a_b_" followed by 8 hash characters.
        /// </summary>
        public static string EscapeFileSystemName(this string filename, bool bTruncate, bool appendHashIfModified)
        {
            bool bModified = false;
            //while length >150 and set to truncate, trim it
            int cchNew;
            if (filename.Length > s_FileSystemTruncateLength && bTruncate)
            {
                bModified = true;  //truncated filenames need the hash
                cchNew = s_FileSystemTruncateLength;
            }
            else
                cchNew = filename.Length;

            StringBuilder result = new StringBuilder(cchNew + 12);  //longer in case suffix necessary
            for (int i = 0; i < cchNew; i++)
            {
                char ch = filename[i];
                // Every character is checked individually, so a name made only of invalid
                // characters becomes the same number of underscores.
                if (s_hshInvalidChars.Contains(ch))
                {
                    //replace bad characters with an underscore
                    result.Append('_');
                    bModified = true;
                }
                else
                    result.Append(ch);
            }

            if (cchNew < filename.Length)
            {
                result.Append("---");  //indicate truncatation, so we can search for this rather than replacement chars
            }

            //if the name was modified or truncated, add a hash of the original to make it unique,
            //or if it ends in a period, which FAT doesn't like
            if (bModified && appendHashIfModified)
            {
                result.Append('_');
                // The hash comes from the whole original string, including any part cut off. This
                // lets names that escape or truncate to the same text still get different
                // suffixes.
                Guid id = StringHelpers.GetGuidFromString(filename);
                result.Append(id.ToString().Substring(0, 8));

            }
            else if (result.Length == 0 || result[result.Length - 1] == '.')
                // Ends in a period or has length 0. Append an underscore.
                result.Append('_');

            return result.ToString();
        }

        #endregion




        #region LaunchElevated


        /// <summary>
        /// Launch an elevated process
        /// </summary>
        /// <param name="name">Name of executable to run</param>
        /// <param name="arguments">Arguments to sent to elevated process</param>
        /// <param name="waitUntilComplete">If true, then wait until the process exits</param>
        public static void LaunchElevated(string name, string arguments, bool waitUntilComplete)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = name;
            startInfo.Arguments = arguments;
            startInfo.CreateNoWindow = true;
            // The "runas" verb is honored only through the shell, which is why UseShellExecute
            // must be true.
            startInfo.UseShellExecute = true;
            startInfo.Verb = "runas";

            Process newProcessToLaunch = new Process();
            newProcessToLaunch.StartInfo = startInfo;
            // Without waiting, the method returns as soon as the process starts, and exit status
            // is not observed.
            newProcessToLaunch.Start();
            if (waitUntilComplete)
            {
                // Wait until the process exits before returning
                newProcessToLaunch.WaitForExit();
            }
        }
        #endregion

        public static bool FilenameStartsWith(string filePath, string prefixToCheck)
        {
            // Only the file-name part, as returned by Win32.GetFileName, is compared, with
            // invariant culture and ignoring case.
            return Win32.GetFileName(filePath).StartsWith(prefixToCheck, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool FilenameEndsWith(string filePath, string suffixToCheck)
        {
            // Unlike FilenameStartsWith, this tests the end of the whole path string, still
            // ignoring case.
            return filePath.EndsWith(suffixToCheck, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool FilenameHasBitrate(this string filePath)
        {
            long unused;
            // The parsed value is discarded; only whether a bitrate could be parsed matters.
            return GetBitrateFromFilename(filePath, out unused);
        }

        /// <returns>null if there are no filenames ending in \p extension</returns>
        public static string FindMaxBitrateFilename(IEnumerable<string> filenames, string extension)
        {
            string maxBitrateFilename = null;
            long maxBitrate = long.MinValue;

            foreach (var filename in filenames)
            {
                long bitrate;
                if (filename.EndsWith(extension)
                    && GetBitrateFromFilename(filename, out bitrate)
                    && bitrate > maxBitrate)
                {
                    maxBitrate = bitrate;
                    maxBitrateFilename = filename;
                }
            }

            return maxBitrateFilename;
        }

        public static bool GetBitrateFromFilename(string filePath, out long bitrate)
        {
            ChkArg.IsNotNull(filePath, nameof(filePath));

            // Directory parts are dropped first so that dots in folder names do not shift the
            // segments.
            filePath = Path.GetFileName(filePath);

            // Parse the bitrate from a path like "iphone.110220_1.1750.mp4"
            bool isNumber = false;
            bitrate = 0;
            string[] dotSplit = filePath.Split('.');
            // At least four dot segments are required, and the third is the candidate.
            // "a.b.800_2.mp4" gives 800. "video.1750.mp4" has only three segments, so it returns
            // false with bitrate 0.
            if (dotSplit.Length >= 4)
            {
                string maybeBitrate = dotSplit[2];

                // Strip off everything _ and afterwards, because we may have names like i.foo.mp4_1001191928193.mp4
                int underscoreIndex = maybeBitrate.IndexOf('_');

                if (underscoreIndex >= 0)
                {
                    maybeBitrate = maybeBitrate.Substring(0, underscoreIndex);
                }

                // TryParse sets bitrate to 0 on failure and accepts a leading sign.
                isNumber = long.TryParse(maybeBitrate, out bitrate);
            }

            return isNumber;
        }

        /// <summary>
        /// Returns true when this directory must be kept because something under it survives or
        /// could not be removed. A missing directory returns false. Subdirectories are processed
        /// before files, so one emptied by recursion is removed in the same pass. Directory.Delete
        /// is non-recursive, so it only succeeds on an already empty directory. With actuallyDelete
        /// false nothing is removed, but logging and the return value still describe what would be
        /// kept.
        /// </summary>
        public static bool RecursivelyDeleteOldFilesAndFolders(string fullPathToDirectory, DateTime deleteOlderThan, bool actuallyDelete)
        {
            bool retainFolder = false;

            if (!Directory.Exists(fullPathToDirectory))
            {
                return retainFolder;
            }

            foreach (var subDir in Directory.EnumerateDirectories(fullPathToDirectory))
            {
                bool retainSubDir = RecursivelyDeleteOldFilesAndFolders(subDir, deleteOlderThan, actuallyDelete);

                retainFolder |= retainSubDir;

                if (retainSubDir)
                {
                    ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_RetainingDirectory, subDir);
                }
                else
                {
                    ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_DeletingDirectory, subDir);

                    if (actuallyDelete)
                    {
                        try
                        {
                            Directory.Delete(subDir);
                        }
                        catch (Exception e)
                        {
                            // Exceptions are compared by exact type, so subclasses of IOException
                            // do not match here. In that case, whether the directory still exists
                            // decides retention.
                            retainFolder |= e.GetType() == typeof(AccessViolationException) ||
                                e.GetType() == typeof(System.IO.IOException) ||
                                Directory.Exists(subDir);

                            ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_FailedToDeleteDirectory, subDir, e);
                        }
                    }
                }
            }

            foreach (string file in Directory.EnumerateFiles(fullPathToDirectory))
            {
                try
                {
                    // This compares against the UTC last-write time, and DateTime comparison
                    // ignores Kind, so deleteOlderThan should be a UTC value. Files at or after
                    // the cutoff are kept.
                    if (File.GetLastWriteTimeUtc(file) < deleteOlderThan)
                    {
                        ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_DeletingFile, file);

                        if (actuallyDelete)
                        {
                            File.Delete(file);
                        }
                    }
                    else
                    {
                        ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_RetainingFile, file);
                        retainFolder = true;
                    }
                }
                catch (Exception e)
                {
                    retainFolder |= e.GetType() == typeof(AccessViolationException) ||
                        e.GetType() == typeof(System.IO.IOException) ||
                        File.Exists(file);

                    // Failures on files known to be zero length are only reported as info
                    if (!TryIsNonEmptyFile(file, out bool isNonEmptyFile) || isNonEmptyFile)
                    {
                        ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_FailedToDeleteFile_Warning, file, e);
                    }
                    else
                    {
                        ApplicationLogger.LogSafe(EventDefinition.Talmevel_Shared_Helpers_FileHelper_RecursivelyDeleteOldFilesAndFolders_FailedToDeleteFile_Info, file, e);
                    }
                }
            }

            return retainFolder;
        }

        private static bool TryIsNonEmptyFile(string filePath, out bool isNonEmptyFile)
        {
            isNonEmptyFile = false;

            try
            {
                // Reading Length throws if the file no longer exists or cannot be accessed, and
                // this method then returns false.
                isNonEmptyFile = new FileInfo(filePath).Length != 0;
                return true;
            }
            catch
            {
                // Lets ignore exceptions here and handle the file checking outside of this function.
                return false;
            }
        }
    }
}

/*
 * Wraps a file path so that logging it yields a bracketed summary: the file's size and optionally
 * its MD5 digest, or a missing or exception marker, followed by the path with backslashes turned
 * into forward slashes. The summary is built on the first ToString call and cached, so later calls
 * show the file as it was then.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Talmevel.Log.Common
{
    public class LoggableFileInfo
    {
        private readonly string file;

        /// <summary>
        /// Null until the first ToString call fills it.
        /// </summary>
        private string loggableString;
        private readonly bool includeMd5;

        public LoggableFileInfo(string file) : this(file, false)
        {
        }

        public LoggableFileInfo(string file, bool md5)
        {
            this.file = file;
            this.includeMd5 = md5;
        }

        public override string ToString()
        {
            if (loggableString == null)
            {
                loggableString = CreateLoggableString();
            }
            return loggableString;
        }

        private string CreateLoggableString()
        {
            if (file == null)
            {
                return "[null]";
            }

            StringBuilder builder = new StringBuilder("[");
            string fileName;

            try
            {
                FileInfo info = new FileInfo(file);
                if (info.Exists)
                {
                    // For example, a 1024-byte "C:\logs\a.txt" without MD5 gives "[1024
                    // bytes,C:/logs/a.txt]".
                    builder.Append(string.Format("{0} bytes,", info.Length));
                    if (includeMd5)
                    {
                        using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            using (MD5 md5 = MD5.Create())
                            {

                                byte[] hash = md5.ComputeHash(fileStream);

                                builder.Append("md5=");
                                foreach (byte b in hash)
                                {
                                    // Each byte becomes two lowercase hex digits, so the 16-byte
                                    // MD5 hash gives 32 characters.
                                    builder.Append(string.Format("{0:x2}", b));
                                }

                                builder.Append(",");
                            }
                        }
                    }
                }
                else
                {
                    builder.Append("missing,");
                }
            }
            catch (Exception)
            {
                // Text appended before the failure, such as the size, stays in the result.
                builder.Append("?-exception,");
            }

            // The path is appended even after an exception.
            fileName = file.Replace("\\", "/");
            builder.Append(fileName);
            builder.Append("]");
            return builder.ToString();
        }
    }
}

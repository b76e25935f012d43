/*
 * Wraps a few native Windows and POSIX calls and mirrors two Win32 structs so that managed code
 * can use them. WIN32_FIND_DATA and FILETIME can be built from a FileSystemInfo entry. Their From
 * methods split each 64-bit size or time into high and low uint halves, and FileSize and
 * DateTimeUtc join the halves again. CreateHardLinkOnThisPlatform chooses the Windows or libc link
 * call by platform and turns a failure into an error message.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;

namespace Talmevel.Common
{
    public static partial class Win32
    {
        public static partial class API
        {
            public partial class WinError
            {
                /// <summary>
                /// ERROR_ALREADY_EXISTS: the file or folder to be created exists.
                /// </summary>
                public const int ALREADY_EXISTS = 183;
            }

            /// <summary>
            /// Find data of one file or folder, laid out as FindFirstFile returns it.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct WIN32_FIND_DATA
            {
                /// <summary>
                /// Filled in by From from the attributes the caller passes, not read from the
                /// entry.
                /// </summary>
                public FileAttributes dwFileAttributes;
                public FILETIME ftCreationTime;
                public FILETIME ftLastAccessTime;
                public FILETIME ftLastWriteTime;
                public uint nFileSizeHigh;
                public uint nFileSizeLow;
                /// <summary>
                /// Reserved fields; From leaves them zero.
                /// </summary>
                public uint dwReserved0;
                public uint dwReserved1;
                /// <summary>
                /// Marshaled as an inline fixed buffer of 260 characters, so the struct's size and
                /// field offsets match the native layout.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string cFileName;
                /// <summary>
                /// From never sets this, so it stays null.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
                public string cAlternateFileName;

                /// <summary>
                /// Joins the halves: nFileSizeHigh 1 and nFileSizeLow 5 give 4294967301. The uint
                /// low half widens without sign extension.
                /// </summary>
                public long FileSize => ((long)nFileSizeHigh << 32) | nFileSizeLow;

                internal static WIN32_FIND_DATA From(FileSystemInfo entry, FileAttributes attributes)
                {
                    // Folders and other non-file entries get a size of zero.
                    long size = entry is FileInfo file ? file.Length : 0;
                    return new WIN32_FIND_DATA
                    {
                        dwFileAttributes = attributes,
                        ftCreationTime = FILETIME.From(entry.CreationTimeUtc),
                        ftLastAccessTime = FILETIME.From(entry.LastAccessTimeUtc),
                        ftLastWriteTime = FILETIME.From(entry.LastWriteTimeUtc),
                        nFileSizeHigh = (uint)(size >> 32),
                        nFileSizeLow = (uint)(size & 0xFFFFFFFF),
                        cFileName = entry.Name,
                    };
                }
            }

            /// <summary>
            /// A Windows file time: 100-nanosecond intervals since 1601-01-01 UTC, split in two halves.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public struct FILETIME
            {
                public uint dwLowDateTime;
                public uint dwHighDateTime;

                /// <summary>
                /// Inverse of From: high 1 and low 2 become file time 0x100000002, which is read as
                /// UTC.
                /// </summary>
                public DateTime DateTimeUtc => DateTime.FromFileTimeUtc(((long)dwHighDateTime << 32) | dwLowDateTime);

                internal static FILETIME From(DateTime utc)
                {
                    // ToFileTimeUtc throws ArgumentOutOfRangeException for times before the
                    // file-time epoch.
                    long fileTime = utc.ToFileTimeUtc();
                    // For example, file time 0x100000002 splits into low 2 and high 1.
                    return new FILETIME { dwLowDateTime = (uint)(fileTime & 0xFFFFFFFF), dwHighDateTime = (uint)(fileTime >> 32) };
                }
            }

            [DllImport("user32.dll", CharSet = CharSet.Unicode)]
            public static extern int FindWindow(string lpClassName, string lpWindowName);

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

            [DllImport("user32.dll")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SetForegroundWindow(IntPtr hWnd);

            /// <summary>
            /// Returns the id of the thread that created the window and writes its process id to
            /// lpdwProcessId.
            /// </summary>
            [DllImport("user32.dll")]
            public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

            /// <summary>
            /// Returns the previous execution state, or zero when the call fails.
            /// </summary>
            [DllImport("kernel32.dll")]
            public static extern uint SetThreadExecutionState(uint esFlags);

            /// <summary>
            /// SetLastError lets Marshal.GetLastWin32Error in CreateHardLinkOnThisPlatform read
            /// this call's error.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            private static extern bool CreateHardLink(string lpFileName, string lpExistingFileName, IntPtr lpSecurityAttributes);

            /// <summary>
            /// libc link returns 0 on success and -1 on failure, and sets errno, which SetLastError
            /// captures.
            /// </summary>
            [DllImport("libc", EntryPoint = "link", SetLastError = true)]
            private static extern int PosixLink(string oldPath, string newPath);

            /// <summary>
            /// Makes a hard link with this platform's call; null on success, else the reason.
            /// </summary>
            internal static string CreateHardLinkOnThisPlatform(string existingFile, string newFile)
            {
                // The two calls take their paths in opposite order: CreateHardLink takes the new
                // name first, and link takes the existing path first.
                bool linked = Environment.OSVersion.Platform == PlatformID.Win32NT
                    ? CreateHardLink(newFile, existingFile, IntPtr.Zero)
                    : PosixLink(existingFile, newFile) == 0;
                // A null result means the link was made. Otherwise the last recorded error code is
                // turned into its system message.
                return linked ? null : new Win32Exception(Marshal.GetLastWin32Error()).Message;
            }
        }
    }
}

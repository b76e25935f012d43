/*
 * Declares a private sequential struct whose fields follow the SHFILEOPSTRUCT layout used by the
 * shell file operation API, with strings marshaled per CharSet.Auto.
 */
using System;
using System.Runtime.InteropServices;

namespace Talmevel.Common
{
    public static partial class Win32
    {
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        private struct SHFILEOPSTRUCT
        {
            public IntPtr hwnd;
            [MarshalAs(UnmanagedType.U4)]
            public int wFunc;
            public string pFrom;
            public string pTo;
            public short fFlags;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fAnyOperationsAborted;
            public IntPtr hNameMappings;
            public string lpszProgressTitle;
        }
    }
}

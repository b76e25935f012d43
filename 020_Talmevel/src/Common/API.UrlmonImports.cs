/*
 * Declares ANSI P/Invoke entry points into urlmon.dll that set and read session options, reachable
 * only from inside Win32 since the nested class is private.
 */
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Talmevel.Common
{
    public static partial class Win32
    {
        private static class UrlmonImports
        {
            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/ms775133(v=vs.85).aspx
            [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
            public static extern int UrlMkSetSessionOption(int dwOption, string str, int nLength, int dwReserved);

            // See: https://msdn.microsoft.com/en-us/library/windows/desktop/ms775132(v=vs.85).aspx
            [DllImport("urlmon.dll", CharSet = CharSet.Ansi)]
            public static extern int UrlMkGetSessionOption(int dwOption, StringBuilder pBuffer, int dwBufferLength, ref int pdwBufferLength, int dwReserved);

            /// <summary>
            /// Option code passed as dwOption to either import to select the user agent string
            /// option.
            /// </summary>
            public const int URLMON_OPTION_USERAGENT = 0x10000001;
        }
    }
}

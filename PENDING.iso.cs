// PENDING: placeholder until branch s2 lands the Win32 facade; only the members 017 calls.
using System.IO;

namespace Talmevel.Shared
{
    public static partial class Win32
    {
        public static FileStream FileOpen(string path, FileMode mode, FileAccess access, FileShare share, API.EFileAttributes attributes)
        {
            return new FileStream(path, mode, access, share);
        }

        public static partial class API
        {
            public enum EFileAttributes : uint
            {
                Archive = 0x00000020
            }
        }
    }
}

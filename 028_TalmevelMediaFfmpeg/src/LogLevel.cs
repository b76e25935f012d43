/*
 * Log verbosity levels, numbered from 0 for Quiet up to 8 for Trace.
 */
namespace Talmevel.Media.Ffmpeg
{
    public enum LogLevel
    {
        Quiet = 0,
        Panic = 1,
        Fatal = 2,
        Error = 3,
        Warning = 4,
        Info = 5,
        Verbose = 6,
        Debug = 7,
        Trace = 8
    }
}

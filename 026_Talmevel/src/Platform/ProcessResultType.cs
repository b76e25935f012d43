namespace Talmevel.Platform
{
    /// <summary>
    /// Unknown (0) is the default before any result is set. Finished (the process exited by itself, whatever its exit
    /// code) goes by the other names its callers use: Success, Exited, ExitCode, FinishedWithoutCancelling, Completed.
    /// </summary>
    public enum ProcessResultType
    {
        Unknown = 0,
        Finished = 1,
        TimedOut = 2,
        Cancelled = 3,
        /// <summary>
        /// ProcessUtil: the process exited with a non-zero code.
        /// </summary>
        KilledOrCrashed = 4,

        Success = Finished,
        Exited = Finished,
        ExitCode = Finished,
        FinishedWithoutCancelling = Finished,
        Completed = Finished
    }
}

namespace Talmevel.Log.Application
{
    /// <summary>
    /// Specify the severity that the event was logged as.
    /// </summary>
    /// <remarks>
    /// We've modified the meaning of some severities from their original meanings. 
    /// Fatal and Debug events are customized such that:
    /// Fatal events indicate that the process had to be aborted. Even if the event was handled and the process is self-healing the event should be considered Fatal.
    /// Debug events indicate that the event is an exceptional event, NOT a debugging issue (a common use of the original Verbose meaning of Debug).
    /// </remarks>
    public enum Severity
    {
        /// <summary>
        /// Declaration order sets the underlying values (Info = 0), which do not rise with
        /// severity, so do not compare these values numerically.
        /// </summary>
        Info,
        Warning,
        Error,
        Verbose,
        /// <summary>
        /// Maps to LogEventLevel.Fatal.
        /// </summary>
        Fatal,
        /// <summary>
        /// Maps to LogEventLevel.Debug despite the meaning given in the remarks above.
        /// </summary>
        Debug
    }
}

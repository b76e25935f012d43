/*
 * Declares the base library's log events as static, read-only EventDefinition fields with ids from
 * 2001. Each field fixes a message template and a severity that callers reuse by passing the field
 * to the logger. The events cover the logger's own formatting failure, performance tracking,
 * timelines, timers, time-drift checks, process handling, client-address and time-zone lookups,
 * loading and invoking an external assembly, a command-line tool's global mutex, media swaps, and
 * retries. Typed fields fix their item count and types, while plain fields take as many format
 * arguments as their templates have placeholders.
 */
using Talmevel.Shared.Logging;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Events of the older base library (002: LoggerLib and Talmevel.Shared). Each part keeps the events it logs through
    /// LoggerLib's Logger in its own file beside EventDefinition.cs (EventDefinition.&lt;Area&gt;.cs), with ids from its own
    /// range (part number x 1000). The generic forms (Talmevel.Shared.Logging) serve Logger.LogSafe with typed items,
    /// the plain ones Logger.Log with format arguments.
    /// </summary>
    public partial class EventDefinition
    {
        /// <summary>
        /// This event is raised about another event. {0} is that event's integer id, so a template
        /// that fails to format can be traced to its field by number.
        /// </summary>
        public static readonly EventDefinition<int> Logger_FormatMessageFailed =
            new EventDefinition<int>(2001, "Formatting the message of event {0} failed; it was logged with its raw text and arguments.", Severity.Error);

        public static readonly EventDefinition PerformanceTracker_Ctor =
            new EventDefinition(2002, "Starting the performance tracker for {0} failed.", Severity.Error);

        public static readonly EventDefinition PerformanceTracker_Stop_WritePerfCounterFail =
            new EventDefinition(2003, "Writing the performance counters of {0} failed.", Severity.Warning);

        public static readonly EventDefinition PerformanceTracker_Stop_StopPerfCounterFail =
            new EventDefinition(2004, "Stopping the performance tracker for {0} failed.", Severity.Error);

        /// <summary>
        /// This is the only event here given a Category (Metric) besides its severity. {1} is a
        /// duration in milliseconds, so 250 reads as "took 250 ms".
        /// </summary>
        public static readonly EventDefinition PerformanceTracker_LogEntry =
            new EventDefinition(2005, "{0} took {1} ms.", Severity.Info, Category.Metric);

        /// <summary>
        /// {0} identifies the cut. Per the text, a cut is skipped when its target stream has no
        /// absolute start.
        /// </summary>
        public static readonly EventDefinition Timeline_Cut_CutTargetNotValid =
            new EventDefinition(2006, "Cut {0} was skipped: its target stream has no absolute start.", Severity.Warning);

        /// <summary>
        /// Two timer events, this one and 2008, cover different timer kinds. Neither has a
        /// placeholder, so nothing about the callback appears in the text.
        /// </summary>
        public static readonly EventDefinition SafeTimer_InvokeCallback_Exception =
            new EventDefinition(2007, "The timer callback threw an exception.", Severity.Error);

        public static readonly EventDefinition SafeThreadTimer_ExceptionInCallback =
            new EventDefinition(2008, "The thread timer callback threw an exception.", Severity.Error);

        /// <summary>
        /// The o specifier prints each DateTime in the round-trip form, with seven fractional
        /// second digits and a Z or offset when the kind is UTC or local. {2} is the drift and {3}
        /// the expected period, so a check due every 00:01:00 that ran 75 seconds after the last
        /// one shows 00:00:15.
        /// </summary>
        public static readonly EventDefinition<System.DateTime, System.DateTime, System.TimeSpan, System.TimeSpan> TimeDriftTracker_TimeDriftDetected =
            new EventDefinition<System.DateTime, System.DateTime, System.TimeSpan, System.TimeSpan>(2009, "Time drift detected: the check after {0:o} ran at {1:o}, {2} off the expected period of {3}.", Severity.Warning);

        public static readonly EventDefinition Security_SystemDefault_Enabled =
            new EventDefinition(2010, "Encrypted connections use the operating system's default security protocols.", Severity.Info);

        /// <summary>
        /// {0} and {1} identify the process, the same pair that 2012 uses when the kill fails.
        /// </summary>
        public static readonly EventDefinition Win32_KillAllProcessesByName_KillingProcess =
            new EventDefinition(2011, "Killing process {0} ({1}).", Severity.Info);

        public static readonly EventDefinition Win32_KillAllProcessesByName_UnhandledException =
            new EventDefinition(2012, "Killing process {0} ({1}) failed.", Severity.Error);

        /// <summary>
        /// Both inputs are quoted in the text, so an empty value shows as '' instead of
        /// disappearing from the line.
        /// </summary>
        public static readonly EventDefinition<string, string> IPAddressHelpers_FailedToParseClientIP =
            new EventDefinition<string, string>(2013, "No client IP address could be read from the user host address '{0}' or X-Forwarded-For '{1}'.", Severity.Warning);

        /// <summary>
        /// Event 2014 covers a zone id that cannot be found. Event 2015 covers a zone that is found
        /// but has no IANA name.
        /// </summary>
        public static readonly EventDefinition<string> TimeZoneInfoExtensions_ToTimeZoneInfo_Exception =
            new EventDefinition<string>(2014, "Time zone '{0}' could not be found.", Severity.Warning);

        public static readonly EventDefinition<string> TimeZoneInfoExtensions_NoIanaTimeZoneFound =
            new EventDefinition<string>(2015, "Time zone '{0}' has no IANA name.", Severity.Warning);

        public static readonly EventDefinition<string> SalesforceHelper_CastResutlSalesForceMethodFailed =
            new EventDefinition<string>(2016, "The result of the SalesForce method {0} could not be read.", Severity.Error);

        public static readonly EventDefinition<string> SalesforceHelper_LoadingInvokingSalesForceLibAssemblyFailed =
            new EventDefinition<string>(2017, "Loading SalesForceLib or invoking its method {0} failed.", Severity.Error);

        /// <summary>
        /// This is a Warning, not an Error: the method named by {0} is simply not invoked when the
        /// lock cannot be taken.
        /// </summary>
        public static readonly EventDefinition SalesForce_AttemptToInvokeExternalMethod_UnableToAquireLock =
            new EventDefinition(2018, "The SalesForce method {0} was not invoked: the lock could not be taken.", Severity.Warning);

        /// <summary>
        /// This event and the six declared after it are Info steps of one path, in declaration
        /// order: load the assembly, find the type, find the method, invoke it, and return. A log
        /// therefore shows how far the path got.
        /// </summary>
        public static readonly EventDefinition SalesForce_AttemptToInvokeExternalMethod =
            new EventDefinition(2019, "Invoking a SalesForce method.", Severity.Info);

        public static readonly EventDefinition SalesForce_AttemptToLoadExternalAssembly =
            new EventDefinition(2020, "Loading the SalesForce assembly.", Severity.Info);

        public static readonly EventDefinition SalesForce_LoadedAssembly =
            new EventDefinition(2021, "Loaded assembly {0}.", Severity.Info);

        public static readonly EventDefinition SalesForce_AttemptingToFindType =
            new EventDefinition(2022, "Looking for type {0}.", Severity.Info);

        public static readonly EventDefinition SalesForce_AttemptingToFindMethod =
            new EventDefinition(2023, "Looking for method {0}.", Severity.Info);

        public static readonly EventDefinition SalesForce_AttemptingToInvokeMethod =
            new EventDefinition(2024, "Invoking method {0}.", Severity.Info);

        public static readonly EventDefinition SalesForce_ExternallyInvokedMethodReturnedResult =
            new EventDefinition(2025, "The SalesForce method returned.", Severity.Info);

        /// <summary>
        /// This is a Warning because the abandoned mutex is taken over, while timing out on it
        /// (2027) is an Error.
        /// </summary>
        public static readonly EventDefinition Amazon_Aws_Exe_GlobalMutexWasAbandoned =
            new EventDefinition(2026, "The global aws.exe mutex was abandoned by another process; it is taken over.", Severity.Warning);

        public static readonly EventDefinition Amazon_Aws_Exe_TimedOutWaitingForMutex =
            new EventDefinition(2027, "Timed out waiting for the global aws.exe mutex.", Severity.Error);

        /// <summary>
        /// {0} is the PATH value that was searched, printed after the colon.
        /// </summary>
        public static readonly EventDefinition<string> Amazon_Aws_Exe_NotFound =
            new EventDefinition<string>(2028, "aws.exe was not found on the PATH: {0}", Severity.Error);

        public static readonly EventDefinition Amazon_Aws_Exe_S3_ProcessException =
            new EventDefinition(2029, "aws.exe failed: {0}", Severity.Error);

        /// <summary>
        /// {0} is the address queried and {1} is the error text.
        /// </summary>
        public static readonly EventDefinition AWS_InstanceMetdata_RetrievalError =
            new EventDefinition(2030, "Reading instance metadata from {0} failed: {1}", Severity.Warning);

        public static readonly EventDefinition EncoderWrapper_SwapMedia =
            new EventDefinition(2031, "Media file {0} is swapped for {1}.", Severity.Info);

        /// <summary>
        /// This is declared before 2032, because the number, not the position in the file, is the
        /// event's id.
        /// </summary>
        public static readonly EventDefinition LanguageHelpers_ExecuteWithRetry =
            new EventDefinition(2033, "The action failed; it is retried.", Severity.Warning);

        public static readonly EventDefinition EncoderTask_InvalidFastPathCheck =
            new EventDefinition(2032, "Checking whether the task can take the fast path failed.", Severity.Warning);
    }
}

namespace Talmevel.Log.Application
{
    using Serilog;
    using Serilog.Formatting.Json;
    using System;
    using System.Runtime.InteropServices;
    using Talmevel.Log.Common;
    using Talmevel.Log.Common.Sinks;
    using Talmevel.Settings;
    using Settings = Talmevel.Log.Common.Settings;

    /// <summary>
    /// A class which receives log events from application code and forwards them to an instance of a Serilog
    /// logger. This class contains a logger instance internally and a number of wrapper 
    /// logging methods corresponding to the various <see cref="EventDefinition"/> structures. 
    /// </summary>
    public static class ApplicationLogger
    {
        /// <summary>
        /// Gets or sets an internal instance of <see cref="Serilog.ILogger"/> for use by this module.
        /// </summary>
        internal static ILogger Logger { get; set; }

        /// <summary>
        /// Creates a new instance of <see cref="ILogSinkConfiguration"/> for the platform's application log
        /// </summary>
        /// <returns>The default log sink for the platform</returns>
        private static ILogSinkConfiguration DefaultApplicationLogSinkConfiguration()
        {
            // if we're a Windows platform return the traditional event log sink
            if(RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // The Windows branch ignores the Linux location, rolling size and count settings.
                return new ApplicationLogSinkConfiguration(
                    Settings.Default.ApplicationLogLevel,
                    Settings.Default.WindowsApplicationLogFormat);
            }
            // if it's a Linux platform and there is a text format, return a file based log sink configuration
            else
            {
                // Any non-Windows platform reaches this branch. A null, empty or whitespace-only
                // format counts as absent and falls through to JSON output.
                if (!String.IsNullOrWhiteSpace(Settings.Default.LinuxApplicationLogFormat))
                {
                    return new FileLogSinkConfiguration(
                        Settings.Default.ApplicationLogLevel,
                        Settings.Default.LinuxApplicationLogFormat,
                        Settings.Default.LinuxApplicationLogLocation,
                        Settings.Default.RollingFileSize,
                        Settings.Default.RollingFileCount);
                }
                // it's a Linux platform with no text format, return a JSON file based log sink configuration
                else
                {
                    // Same location, level and rolling limits as the text case; only the formatter
                    // differs, so both file branches must be kept in step when settings are added.
                    return new FileLogSinkConfiguration(
                        Settings.Default.ApplicationLogLevel,
                        new JsonFormatter(),
                        Settings.Default.LinuxApplicationLogLocation,
                        Settings.Default.RollingFileSize,
                        Settings.Default.RollingFileCount);
                }
            }
        }

        /// <summary>
        /// Initializes <see cref="ApplicationLogger"/> and assigns it a
        /// Serilog logger instance.
        /// </summary>
        static ApplicationLogger()
        {
            // Built in the static constructor, so the first use of any member of this class fixes
            // the destination. Reading settings and creating the sink happen here, and a failure
            // surfaces as a TypeInitializationException that leaves the class unusable for the
            // rest of the process.
            Logger = ConfigurationFactory
                    .ForSinks(
                        new[] 
                        {
                            DefaultApplicationLogSinkConfiguration()
                        })
                    .CreateLogger();            

            // Runs only after Logger is assigned, because LogSafe writes through Logger; swapping
            // these steps would dereference a null logger during type initialization.
            var (defaultOverridesHash, overrideSettings) = Overrides.GetAllOverridesForLogging();
            
            // The overrides record is written once per process, to the startup sinks. Sinks set
            // later by ReconfigureApplicationLogger never receive it.
            LogSafe(EventDefinition.Talmevel_Settings_Overrides_LoadSuccess, defaultOverridesHash, overrideSettings);
        }

        /// <summary>
        /// Log an event with formatted arguments and optional <see cref="Exception"></see> information.
        /// </summary>
        /// <param name="eventDef">the event to be logged</param>
        /// <param name="formatArgs">arguments used to parameterize the format string</param>
        /// <param name="ex">an <see cref="Exception"/> to be logged with the event</param>
        public static void Log(EventDefinition eventDef, Exception ex = null, params object[] formatArgs)
        {            
            // string.Format throws FormatException when the message has a placeholder index at or
            // beyond formatArgs.Length, e.g. "{1}" with one argument. Literal braces in Message
            // must be doubled.
            Logger.Write(eventDef.ToLogEvent(string.Format(eventDef.Message, formatArgs), ex));
        }

        /// <summary>
        /// Log an event with formatted arguments.
        /// </summary>
        /// <param name="eventDef">the event to be logged</param>
        /// <param name="formatArgs">arguments used to parameterize the format string</param>
        public static void Log(EventDefinition eventDef, params object[] formatArgs)
        {
            // Passing null explicitly selects the overload that takes an exception; without it,
            // the call would bind back to this params overload and recurse.
            Log(eventDef, null, formatArgs);
        }

        /// <summary>
        /// Changes the type of log sink configuration.
        /// </summary>
        /// <param name="logSinkConfigs">The log sink configuration type.</param>
        public static void ReconfigureApplicationLogger(ILogSinkConfiguration[] logSinkConfigs)
        {
            // Replaces the whole sink set rather than adding to it; the previous logger is dropped
            // without being disposed here. Writes racing with this assignment may go to either
            // logger, since the property has no locking.
            Logger = ConfigurationFactory
                        .ForSinks(logSinkConfigs)
                        .CreateLogger();
        }
#region autogenerated wrapper methods

        /// <summary>
        /// Each typed overload passes its items to ToLogEvent without building a format string, so
        /// a placeholder mismatch cannot raise FormatException as it can in Log. The exception
        /// stays last and optional, so it never shifts the positions of the typed items.
        /// </summary>
        public static void LogSafe(EventDefinition eventDef, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(ex));
        }

        public static void LogSafe<TItem1>(EventDefinition<TItem1> eventDef, TItem1 item1, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, ex));
        }

        public static void LogSafe<TItem1, TItem2>(EventDefinition<TItem1, TItem2> eventDef, TItem1 item1, TItem2 item2, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, ex));
        }

        public static void LogSafe<TItem1, TItem2, TItem3>(EventDefinition<TItem1, TItem2, TItem3> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, ex));
        }

        public static void LogSafe<TItem1, TItem2, TItem3, TItem4>(EventDefinition<TItem1, TItem2, TItem3, TItem4> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, item4, ex));
        }

        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, item4, item5, ex));
        }

        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, item4, item5, item6, ex));
        }

        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, item4, item5, item6, item7, ex));
        }    

        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, item4, item5, item6, item7, item8, ex));
        }

        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, item4, item5, item6, item7, item8, item9, ex));
        }

        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, item4, item5, item6, item7, item8, item9, item10, ex));
        }

        /// <summary>
        /// Eleven items is the largest arity offered; an event definition with more parameters has
        /// no matching overload here.
        /// </summary>
        public static void LogSafe<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11>(EventDefinition<TItem1, TItem2, TItem3, TItem4, TItem5, TItem6, TItem7, TItem8, TItem9, TItem10, TItem11> eventDef, TItem1 item1, TItem2 item2, TItem3 item3, TItem4 item4, TItem5 item5, TItem6 item6, TItem7 item7, TItem8 item8, TItem9 item9, TItem10 item10, TItem11 item11, Exception ex = null)
        {
            Logger.Write(eventDef.ToLogEvent(item1, item2, item3, item4, item5, item6, item7, item8, item9, item10, item11, ex));
        }
#endregion

    }
}

/*
 * Describes a file sink for ConfigurationFactory: a target path, a per-file size limit and a count
 * of files to keep, on top of the level and format held by the base class. The short constructor
 * supplies a JSON formatter plus the rolling size and count from Settings.Default. The two full
 * constructors reject limits below one but accept null.
 */
using System;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Json;
namespace Talmevel.Log.Common.Sinks
{
    /// <summary>
    /// Configuration class for specifying minimum log level, and log format for sinks that write to the given log file
    /// </summary>
    public class FileLogSinkConfiguration : LogSinkConfigurationBase
    {
        public string LogFilepath { get; private set; }
        public long? FileSizeLimitBytes { get; private set; }
        public int? RetainedFileCountLimit { get; private set; }

        /// <summary>
        /// Settings gives 536870912 bytes (512 * 1024 * 1024) and 3 files as its property defaults.
        /// </summary>
        public FileLogSinkConfiguration(LogEventLevel minimumLogLevel, string logFilePath) : this(minimumLogLevel,
            new JsonFormatter(),
            logFilePath, Settings.Default.RollingFileSize, Settings.Default.RollingFileCount)
        {
        }

        public FileLogSinkConfiguration(LogEventLevel minimumLogLevel, string logFormatTemplate, string logFilepath,
            long? fileSizeLimitBytes, int? retainedFileCountLimit) : base(minimumLogLevel, logFormatTemplate)
        {
            // Null skips the check, while a value such as 0 or -5 throws
            // ArgumentOutOfRangeException before any property is set.
            if (fileSizeLimitBytes != null && fileSizeLimitBytes < 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (retainedFileCountLimit != null && retainedFileCountLimit < 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            LogFilepath = logFilepath;
            RetainedFileCountLimit = retainedFileCountLimit;
            FileSizeLimitBytes = fileSizeLimitBytes;
        }

        /// <summary>
        /// These are the same checks as the template overload. Only the base call differs, leaving
        /// LogFormatTemplate null.
        /// </summary>
        public FileLogSinkConfiguration(LogEventLevel minimumLogLevel, ITextFormatter logFormatter, string logFilepath,
            long? fileSizeLimitBytes, int? retainedFileCountLimit) : base(minimumLogLevel, logFormatter)
        {
            if (fileSizeLimitBytes != null && fileSizeLimitBytes < 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (retainedFileCountLimit != null && retainedFileCountLimit < 1)
            {
                throw new ArgumentOutOfRangeException();
            }

            LogFilepath = logFilepath;
            RetainedFileCountLimit = retainedFileCountLimit;
            FileSizeLimitBytes = fileSizeLimitBytes;
        }
    }
}

/*
 * Extends Serilog configuration with an enricher that stamps log events with the entry assembly's
 * name, version and location, and lets any ILogger be disposed when it implements IDisposable.
 */
using System;
using Talmevel.Log.SerilogExtensions;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;
using Serilog.Filters;
using Serilog.Formatting.Json;

namespace Serilog
{
    public static class TalmevelSerilogExtensions
    {
        public static LoggerConfiguration WithRunningAssemblyInfo(this LoggerEnrichmentConfiguration enrichmentConfiguration)
        {
            if (enrichmentConfiguration == null)
                throw new ArgumentNullException(nameof(enrichmentConfiguration));

            return enrichmentConfiguration.With<RunningAssemblyInfoEnricher>();
        }

        /// <summary>
        /// Does nothing for loggers that are not IDisposable.
        /// </summary>
        public static void Dispose(this ILogger logger)
        {
            (logger as IDisposable)?.Dispose();
        }
    }
}

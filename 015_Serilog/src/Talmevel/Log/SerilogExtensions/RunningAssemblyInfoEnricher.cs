/*
 * Reads the entry assembly's name, version and location once at construction and adds them to each
 * log event as three properties, leaving unchanged any property of the same name already on the
 * event.
 */
using Serilog.Core;
using Serilog.Events;
using System.Reflection;

namespace Talmevel.Log.SerilogExtensions
{
    public class RunningAssemblyInfoEnricher : ILogEventEnricher
    {
        private string ProcessName { get; }
        private string Version { get; }
        private string Location { get; }

        public RunningAssemblyInfoEnricher()
        {
            ProcessName = Assembly.GetEntryAssembly()?.GetName()?.Name;
            Version = Assembly.GetEntryAssembly()?.GetName()?.Version?.ToString();
            string location = Assembly.GetEntryAssembly()?.Location;
            // A null or whitespace location, as when there is no entry assembly, is stored as
            // empty, while name and version can stay null.
            Location = string.IsNullOrWhiteSpace(location) ? "" : location;
        }

        public void Enrich(LogEvent logEvent, ILogEventPropertyFactory pf)
        {
            logEvent.AddPropertyIfAbsent(pf.CreateProperty("RunningAssemblyName", ProcessName));
            logEvent.AddPropertyIfAbsent(pf.CreateProperty("RunningAssemblyVersion", Version));
            logEvent.AddPropertyIfAbsent(pf.CreateProperty("RunningAssemblyLocation", Location));
        }
    }
}

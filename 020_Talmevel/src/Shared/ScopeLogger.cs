using System;
using System.Diagnostics;
using Talmevel.Log.Application;

namespace Talmevel.Shared
{
    /// <summary>
    /// Logs entering a named scope when created and leaving it, with the time spent, when disposed.
    /// </summary>
    public class ScopeLogger : IDisposable
    {
        private readonly string scopeName;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private bool disposed;

        public ScopeLogger(string scopeName)
        {
            this.scopeName = scopeName;
            ApplicationLogger.LogSafe(EventDefinition.ScopeLogger_Enter, scopeName);
        }

        public void Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                ApplicationLogger.LogSafe(EventDefinition.ScopeLogger_Leave, scopeName, (long)stopwatch.Elapsed.TotalMilliseconds);
            }
        }
    }
}

using System;
using Talmevel.Log.Application;

namespace Talmevel.Telemetry
{
    /// <summary>
    /// The process's telemetry client: each metric is written to the application log with its dimensions.
    /// </summary>
    public class BaseTelemetryClient : ITelemetryClient
    {
        private static readonly Lazy<ITelemetryClient> DefaultClient = new Lazy<ITelemetryClient>(() => new BaseTelemetryClient());

        public static ITelemetryClient GetDefaultTelemetryClient()
        {
            return DefaultClient.Value;
        }

        public virtual void LogMetric(Metric metric)
        {
            ApplicationLogger.LogSafe(EventDefinition.Telemetry_Metric, metric.Name, metric.Value, string.Join(", ", metric.Dimensions));
        }
    }
}

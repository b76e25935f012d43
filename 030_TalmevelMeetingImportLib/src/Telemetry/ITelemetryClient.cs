namespace Talmevel.Telemetry
{
    /// <summary>
    /// Records metrics, such as the response times of the meeting services.
    /// </summary>
    public interface ITelemetryClient
    {
        void LogMetric(Metric metric);
    }
}

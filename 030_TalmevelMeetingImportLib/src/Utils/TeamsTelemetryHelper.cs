using System.Collections.Generic;
using Talmevel.Telemetry;

namespace Talmevel.MeetingImport.Lib.Utils
{
    /// <summary>
    /// Telemetry helpers that tag metrics with the Teams integration.
    /// </summary>
    public class TeamsTelemetryHelper
    {
        public static List<Dimension> GetTelemetryDimensions()
        {
            return new List<Dimension> { new Dimension("MeetingIntegration", "Teams") };
        }
    }
}

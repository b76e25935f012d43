using Talmevel.Shared.Logging;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Events of the server contracts (007), ids 7501..7999 (7001..7500 are kept for its entries in the application
    /// log's catalogue).
    /// </summary>
    public partial class EventDefinition
    {
        public static readonly EventDefinition RemoteRecorder_ParseClientExtendedInfoFailed =
            new EventDefinition(7501, "Parsing the extended info of a recorder schedule or scheduled recording failed.", Severity.Warning);

        public static readonly EventDefinition RemoteRecorder_ParseMediaSettingsFailed =
            new EventDefinition(7502, "Parsing the media settings of a scheduled recording's extended info failed.", Severity.Warning);
    }
}

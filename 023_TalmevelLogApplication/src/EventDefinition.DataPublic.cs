namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the public data contracts (022).
    /// </summary>
    public partial class EventDefinition
    {
        public static readonly EventDefinition<string, int> ToEventTargetType_UnknownEventType =
            new EventDefinition<string, int>(22001, "Unknown EventType {0} ({1}) has no event target type.", Severity.Error);
    }
}

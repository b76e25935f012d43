namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the base library (020) and of the helpers joined into it. Ids from 20001.
    /// </summary>
    public partial class EventDefinition
    {
        public static readonly EventDefinition SafeTimer_InvokeCallback_Exception =
            new EventDefinition(20001, "A timer callback threw an exception.", Severity.Warning);

        public static readonly EventDefinition<string> ScopeLogger_Enter =
            new EventDefinition<string>(20002, "Entering {0}", Severity.Verbose);

        public static readonly EventDefinition<string, long> ScopeLogger_Leave =
            new EventDefinition<string, long>(20003, "Leaving {0} after {1} ms", Severity.Verbose);
    }
}

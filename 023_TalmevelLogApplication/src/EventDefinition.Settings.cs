namespace Talmevel.Log.Application
{
    /// <summary>
    /// Events of the settings library (031). Each part keeps its events in its own file, with ids from its own
    /// range (part number x 1000).
    /// </summary>
    public partial class EventDefinition
    {
        public static readonly EventDefinition<string, string> Talmevel_Settings_Overrides_LoadSuccess =
            new EventDefinition<string, string>(31001, "Settings overrides loaded.\nRequired configs:\n{0}\nLegacy configs:\n{1}", Severity.Info);
    }
}

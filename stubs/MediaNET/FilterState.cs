// Stand-in for the MediaNET DirectShow interop library (not in the tree, not served): only the filter-state values the
// recorder's graph-event log names (DirectShow's FILTER_STATE).
namespace MediaNET
{
    public enum FilterState
    {
        State_Stopped = 0,
        State_Paused = 1,
        State_Running = 2,
    }
}

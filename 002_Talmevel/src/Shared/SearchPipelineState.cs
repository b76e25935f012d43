/*
 * Search pipeline health states, with Uninitialized explicitly 0 and so the default.
 */
namespace Talmevel.Shared
{
    public enum SearchPipelineState
    {
        Uninitialized = 0,
        NotPresent,
        FoundUnhealthy,
        Healthy,
    }
}

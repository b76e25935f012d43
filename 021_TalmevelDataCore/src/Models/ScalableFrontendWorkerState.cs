/*
 * Frontend worker states, numbered implicitly from Active at zero.
 */
namespace Talmevel.Data.Core.Models
{
    public enum ScalableFrontendWorkerState
    {
        Active,
        OnlyDreamsNow,
        Terminating,
        TerminationFailed,
        Disappeared
    }
}

/*
 * Declares a contract with a settable progress weight and a read-only progress value.
 */
namespace Talmevel.Shared.Media.ProgressTracking
{
    public interface ITaskProgress
    {
        double ProgressWeight { get; set; }

        double Progress { get; }
    }
}

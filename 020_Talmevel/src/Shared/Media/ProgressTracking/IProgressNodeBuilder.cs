/*
 * Declares a factory that builds a ProgressTracker or ProgressNode from a weight.
 */
namespace Talmevel.Shared.Media.ProgressTracking
{
    public interface IProgressNodeBuilder
    {
        ProgressTracker CreateTracker(double weight);

        ProgressNode CreateNode(double weight);
    }
}

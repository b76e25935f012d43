/*
 * Categories an event definition can be filed under.
 */
namespace Talmevel.Log.Application
{
    public enum Category
    {
        Metric,
        Default,
    }
}

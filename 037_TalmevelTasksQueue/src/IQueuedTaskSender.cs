/*
 * Declares a contract that sends one task of type T, returning a bool.
 */
namespace Talmevel.Tasks.Queue
{
    public interface IQueuedTaskSender<T>
    {
        bool Send(T task);
    }
}

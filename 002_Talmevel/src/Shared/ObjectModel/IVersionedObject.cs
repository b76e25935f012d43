/*
 * Declares a read-only integer Version that implementing objects expose.
 */
namespace Talmevel.Shared.ObjectModel
{
    public interface IVersionedObject
    {
        int Version { get; }
    }
}

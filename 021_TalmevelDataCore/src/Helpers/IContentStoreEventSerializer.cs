/*
 * Writes a value of T to a stream and reads one back.
 */
using System.IO;

namespace Talmevel.Data.Core.Helpers
{
    public interface IContentStoreEventSerializer<T>
    {
        void Serialize(Stream stream, T value);
        T Deserialize(Stream stream);

    }
}

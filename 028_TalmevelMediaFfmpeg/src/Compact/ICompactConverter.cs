/*
 * Contract for converting a value of T to and from a compact string.
 */
namespace Talmevel.Media.Ffmpeg.Compact
{
    public interface ICompactConverter<T>
    {
        T CompactDeserialize(string unparsed);
        string CompactSerialize(T instance);
    }
}

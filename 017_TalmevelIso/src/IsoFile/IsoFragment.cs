using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// A listing of IsoBox segments with size and write functions.
    /// </summary>
    public class IsoFragment : List<IsoBox>
    {
        /// <summary>Parses a fragment from a stream.</summary>
        /// <param name="stream">Generic stream.</param>
        /// <param name="limit">Limit the number of boxes parsed for debug.</param>
        public static IsoFragment Parse(Stream stream, int limit = int.MaxValue)
        {
            // The reader is left undisposed, so the caller keeps ownership of the stream.
            NetworkBinaryReader reader = new NetworkBinaryReader(stream);
            return Parse(reader, limit);
        }

        /// <summary>Parses a fragment from a buffer.</summary>
        /// <param name="buffer">Fragment, as a byte array.</param>
        /// <param name="limit">Limit the number of boxes parsed for debug.</param>
        public static IsoFragment Parse(byte[] buffer, int limit = int.MaxValue)
        {
            // This overload owns its stream and reader and disposes both once parsing ends.
            using (MemoryStream stream = new MemoryStream(buffer))
            using (NetworkBinaryReader reader = new NetworkBinaryReader(stream))
            {
                return Parse(reader, limit);
            }
        }

        /// <summary>Parses a fragment from a reader.</summary>
        /// <param name="reader">Network endian binary reader.</param>
        /// <param name="limit">Limit the number of boxes parsed for debug.</param>
        public static IsoFragment Parse(NetworkBinaryReader reader, int limit = int.MaxValue)
        {
            IsoFragment fragment = new IsoFragment();
            // Parsing stops when PeekChar reports -1 or after limit boxes; limit is decremented
            // only while input remains, and a limit of 0 parses nothing.
            while (reader.PeekChar() != -1 && limit-- > 0)
            {
                // Header and payload of each box are read before the next, so the reader always
                // sits at a box boundary.
                IsoBox childBox = IsoBox.Parse(reader);
                childBox.Load(reader);
                fragment.Add(childBox);
            }
            return fragment;
        }

        /// <summary>Returns the totally accumulated size of all iso boxes in the container list.</summary>
        public long Size
        {
            get
            {
                if (this.Count > 0)
                {
                    // Sums each box's Size including its header; an unbounded box counts as 0.
                    return this.Sum(childBox => childBox.Size);
                }
                return 0;
            }
        }

        /// <summary>Writes all of the boxes to the specified binary writer.</summary>
        /// <param name="writer">Network endian binary writer.</param>
        public void Write(NetworkBinaryWriter writer)
        {
            foreach (IsoBox childBox in this)
            {
                // Header before data for each box, which IsmBox needs to sync its payload first.
                childBox.WriteHeader(writer);
                childBox.WriteData(writer);
            }
        }

        /// <summary>Writes all of the iso boxes to a raw byte array.</summary>
        public byte[] Write()
        {
            using (MemoryStream stream = new MemoryStream())
            using (NetworkBinaryWriter writer = new NetworkBinaryWriter(stream))
            {
                Write(writer);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Returns a child iso box of the specified type, or null if one doesn't exist.
        /// </summary>
        public T GetSingleBox<T>() where T : class
        {
            // Returns the first match in list order, or null when none matches.
            return this.GetBoxes<T>().FirstOrDefault();
        }

        /// <summary>
        /// Returns a collection of all children boxes of the specified type.
        /// </summary>
        public IEnumerable<T> GetBoxes<T>() where T : class
        {
            // Matching is by runtime type, so subclasses count: GetBoxes<MediaHeaderBox>() also
            // returns SoundMediaHeaderBox and VideoMediaHeaderBox entries.
            return this.Where(childBox => childBox is T).Select(childBox => childBox as T);
        }
    }
}

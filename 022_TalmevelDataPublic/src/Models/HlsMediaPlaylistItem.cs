using System;
using System.IO;
using System.Linq;
using Force.Crc32;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Content of an HLS media playlist file.
    /// </summary>
    public class HlsMediaPlaylistItem : IEquatable<HlsMediaPlaylistItem>
    {
        /// <summary>
        /// Constructor from a segment of bytes
        /// </summary>
        public HlsMediaPlaylistItem(ArraySegment<byte> bytes)
        {
            // A default segment has a null Array and is rejected as missing content. An empty
            // segment over a real array is accepted.
            if (bytes == default(ArraySegment<byte>))
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // The segment is stored without copying, so later changes to the underlying array
            // change this item's content and hash.
            Content = bytes;
        }

        /// <summary>
        /// Constructor from a byte array
        /// </summary>
        public HlsMediaPlaylistItem(byte[] bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            Content = new ArraySegment<byte>(bytes);
        }

        /// <summary>
        /// Constructor from the contents of a memory stream
        /// </summary>
        public HlsMediaPlaylistItem(MemoryStream bytes)
        {
            if (bytes == null)
            {
                throw new ArgumentNullException(nameof(bytes));
            }

            // TryGetBuffer returns the stream's own buffer, which can be larger than the data, so
            // the segment covers only the data. A 10-byte stream with a 256-byte buffer yields Count 10.
            // Later writes to the stream show through here, unless the buffer is not exposable,
            // in which case the data is copied.
            ArraySegment<byte> buffer;
            Content = bytes.TryGetBuffer(out buffer) ? buffer : new ArraySegment<byte>(bytes.ToArray());
        }

        /// <summary>
        /// The playlist content
        /// </summary>
        public ArraySegment<byte> Content { get; }

        /// <summary>
        /// Compares two items by content
        /// </summary>
        public static bool operator ==(HlsMediaPlaylistItem lhs, HlsMediaPlaylistItem rhs)
        {
            // This also covers both sides being null, which compare equal.
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }

            // A null left side is equal only to null, and that case was handled above.
            return !ReferenceEquals(lhs, null) && lhs.Equals(rhs);
        }

        /// <summary>
        /// Compares two items by content
        /// </summary>
        public static bool operator !=(HlsMediaPlaylistItem lhs, HlsMediaPlaylistItem rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Returns true if the other item has the same content
        /// </summary>
        public bool Equals(HlsMediaPlaylistItem other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Same array, offset and count means the same content, so the byte walk is skipped.
            if (Content == other.Content)
            {
                return true;
            }

            // A default segment is equal only to another default segment, which was caught above.
            if (Content != default(ArraySegment<byte>) && other.Content != default(ArraySegment<byte>))
            {
                // Content is compared byte by byte, so two different arrays holding identical
                // bytes are equal.
                return Content.SequenceEqual(other.Content);
            }

            return false;
        }

        /// <summary>
        /// Returns true if the object is an item with the same content
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is HlsMediaPlaylistItem && Equals((HlsMediaPlaylistItem)obj);
        }

        /// <summary>
        /// Checksum of the content
        /// </summary>
        public override int GetHashCode()
        {
            if (Content == default(ArraySegment<byte>))
            {
                return 0;
            }

            // The checksum is CRC-32C over exactly the segment's bytes, so equal content gives an
            // equal hash. The uint is reinterpreted as int and may come out negative.
            return (int)Crc32CAlgorithm.Compute(Content.Array, Content.Offset, Content.Count);
        }
    }
}

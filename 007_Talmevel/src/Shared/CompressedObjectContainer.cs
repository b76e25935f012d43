using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;

namespace Talmevel.Shared
{
    /// <summary>
    /// Carries an object as a GZip-compressed serialized byte array to shrink the payload.
    /// </summary>
    [DataContract]
    public class CompressedObjectContainer<T> where T : class
    {
        [DataMember]
        public byte[] CompressedBits;

        public CompressedObjectContainer(T pT)
        {
            // The ToArray call runs after serializing into the gzip stream. If TalmevelSerializer
            // does not flush and close that stream, the trailing gzip block would be missing.
            using (MemoryStream outputStream = new MemoryStream())
            using (GZipStream gZipWriter = new GZipStream(outputStream, CompressionMode.Compress, /* leaveOpen */ false))
            {
                TalmevelSerializer.Serialize(pT, gZipWriter, true, true);
                this.CompressedBits = outputStream.ToArray();
            }
        }

        /// <summary>
        /// Explicit cast decompresses and deserializes a new T each time it is called.
        /// </summary>
        public static explicit operator T(CompressedObjectContainer<T> pInput)
        {
            using (MemoryStream inputStream = new MemoryStream(pInput.CompressedBits))
            using (GZipStream gZipReader = new GZipStream(inputStream, CompressionMode.Decompress, /* leaveOpen */ false))
            {
                return TalmevelSerializer.Deserialize<T>(gZipReader, true, true);
            }
        }

        /// <summary>
        /// Implicit conversion lets a T be passed wherever the container is expected.
        /// </summary>
        public static implicit operator CompressedObjectContainer<T>(T pInput)
        {
            return new CompressedObjectContainer<T>(pInput);
        }
    }
}

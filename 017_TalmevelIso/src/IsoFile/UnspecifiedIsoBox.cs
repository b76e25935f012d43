using System;
using System.IO;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// Inherits from the abstract IsoBox, but simply writes the raw contents
    /// of the payload to the buffer.  This allows for a payload to be read from
    /// a file containing iso boxes, modified and updated, without understanding the data.
    /// </summary>
    public class UnspecifiedIsoBox : IsoBox
    {
        #region public fields
        /// <summary>
        /// Holds the payload only, without the header; WriteData writes it as it stands.
        /// </summary>
        public byte[] Data;

        public UnspecifiedIsoBox()
        {
        }

        /// <summary>
        /// Pre-sizes Data for boxes built in code; Load replaces the array.
        /// </summary>
        public UnspecifiedIsoBox(int dataSize)
        {
            Data = new byte[dataSize];
        }

        #endregion

        /// <summary>Populates the box with raw data from the binary reader.</summary>
        public override void Load(NetworkBinaryReader reader)
        {
            // DataSize comes from the Size set by Parse; an unbounded box reads no bytes.
            long dataSize = DataSize;
            // A negative value means the size field was smaller than the header; above
            // int.MaxValue the payload cannot fit in one byte array.
            if (dataSize < 0 || dataSize > int.MaxValue)
            {
                throw new IOException();
            }

            // read in bounded chunks so the buffer only grows with the bytes actually present
            const int chunkLimit = 81920;
            using (MemoryStream buffer = new MemoryStream())
            {
                long remaining = dataSize;
                while (remaining > 0)
                {
                    // Example: 200000 bytes are read as 81920, 81920 and 36160.
                    int chunkSize = (int)Math.Min(remaining, chunkLimit);
                    byte[] chunk = reader.ReadBytes(chunkSize);
                    buffer.Write(chunk, 0, chunk.Length);
                    // A short chunk means the input ended before the declared size.
                    if (chunk.Length != chunkSize)
                    {
                        throw new IOException();
                    }
                    remaining -= chunkSize;
                }
                Data = buffer.ToArray();
            }
        }

        /// <summary>Writes the raw payload of the iso box to the stream.</summary>
        public override void WriteData(NetworkBinaryWriter writer)
        {
            // Writes all of Data, so Size must be updated after Data changes to keep the header
            // consistent.
            writer.Write(Data);
        }

        /// <summary>Creates a new binary stream from the payload in memory.</summary>
        public virtual MemoryStream GetDataStream()
        {
            // The stream wraps Data without copying, so writes through it change Data.
            return new MemoryStream(Data);
        }
    }
}

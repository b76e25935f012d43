/*
 * Frames tunnel chunks with a 4-byte header: chunk code, connection ID and, for Data chunks only,
 * a little-endian 16-bit payload length in bytes 2 and 3. Other codes leave DataSize 0, so they
 * occupy just the header.
 */
using System;

namespace Talmevel.Network
{
    class TalmevelChunkHeader
    {
        public const int SerializedSize = 4;

        public TalmevelChunkCode ChunkCode;
        public byte ConnectionID;
        public UInt16 DataSize;

        /// <summary>
        /// A maximal chunk, 65532 payload bytes plus the 4-byte header, exactly fills one
        /// 65536-byte packet.
        /// </summary>
        public const int MaxChunkSize = 64 * 1024 - SerializedSize;
        public const int MaxPacketSize = 64 * 1024;

        public static TalmevelChunkHeader Deserialize(byte[] input)
        {
            TalmevelChunkHeader ret = new TalmevelChunkHeader();

            ret.ChunkCode = (TalmevelChunkCode)input[0];
            ret.ConnectionID = input[1];

            switch (ret.ChunkCode)
            {
                case TalmevelChunkCode.Data:
                    {
                        ret.DataSize = (UInt16)(input[2] + input[3] * 256);
                        break;
                    }
            }

            return ret;
        }

        public void Serialize(byte[] output)
        {
            output[0] = (byte)ChunkCode;
            output[1] = ConnectionID;
            switch (ChunkCode)
            {
                case TalmevelChunkCode.Data:
                    {
                        // Example: DataSize 1000 writes 232 then 3, since 3 times 256 plus 232 is
                        // 1000.
                        output[2] = (byte)(DataSize % 256);
                        output[3] = (byte)((DataSize / 256) % 256);
                        break;
                    }
            }
        }
    }
}

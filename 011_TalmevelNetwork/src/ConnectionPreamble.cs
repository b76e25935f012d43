/*
 * Encodes the fixed 32-byte block sent first on a new tunnel connection: the stream ID in bytes 0
 * to 15 and the access key in bytes 16 to 31, each in Guid.ToByteArray byte order.
 */
using System;

namespace Talmevel.Network
{
    public class ConnectionPreamble
    {
        public const int SerializedSize = 16 + 16;

        public Guid StreamID;
        public Guid AccessKey;

        public static ConnectionPreamble Deserialize(byte[] input)
        {
            ConnectionPreamble ret = new ConnectionPreamble();

            byte[] guidBytes = new byte[16];

            // Input must hold at least 32 bytes. The scratch array can be reused for both values
            // because each Guid is a value built from the bytes.
            Buffer.BlockCopy(input, 0, guidBytes, 0, 16);
            ret.StreamID = new Guid(guidBytes);
            Buffer.BlockCopy(input, 16, guidBytes, 0, 16);
            ret.AccessKey = new Guid(guidBytes);

            return ret;
        }

        public void Serialize(byte[] output)
        {
            Buffer.BlockCopy(StreamID.ToByteArray(), 0, output, 0, 16);
            Buffer.BlockCopy(AccessKey.ToByteArray(), 0, output, 16, 16);
        }

        public byte[] Serialize()
        {
            byte[] ret = new byte[ConnectionPreamble.SerializedSize];
            Serialize(ret);
            return ret;
        }
    }
}

/*
 * Writes integers most significant byte first, because every integer overload of BinaryWriter is
 * routed through WriteBigEndian. Signed values are cast to unsigned, which keeps their bit
 * pattern.
 */
using System.IO;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// A binary writer for network (big-endian) byte order, as iso boxes are stored.
    /// </summary>
    public class NetworkBinaryWriter : BinaryWriter
    {
        public NetworkBinaryWriter(Stream output) : base(output) { }

        public override void Write(short value) { WriteBigEndian((ushort)value, 2); }

        public override void Write(ushort value) { WriteBigEndian(value, 2); }

        public override void Write(int value) { WriteBigEndian((uint)value, 4); }

        public override void Write(uint value) { WriteBigEndian(value, 4); }

        public override void Write(long value) { WriteBigEndian((ulong)value, 8); }

        public override void Write(ulong value) { WriteBigEndian(value, 8); }

        private void WriteBigEndian(ulong value, int byteCount)
        {
            byte[] bytes = new byte[byteCount];
            // Fills the array from the last byte back, taking the low 8 bits at each step. For
            // example, 0x0102 over two bytes gives {0x01, 0x02}.
            for (int i = byteCount - 1; i >= 0; i--, value >>= 8)
            {
                bytes[i] = (byte)value;
            }
            Write(bytes);
        }
    }
}

using System;
using System.IO;

namespace Talmevel.Iso.IsoFile
{
    /// <summary>
    /// A binary reader for network (big-endian) byte order, as iso boxes are stored.
    /// </summary>
    public class NetworkBinaryReader : BinaryReader
    {
        public NetworkBinaryReader(Stream input) : base(input) { }

        /// <summary>Returns the next byte without consuming it, or -1 at the end of the stream.</summary>
        public override int PeekChar()
        {
            if (!BaseStream.CanSeek)
            {
                return -1;
            }
            long position = BaseStream.Position;
            int next = BaseStream.ReadByte();
            BaseStream.Position = position;
            return next;
        }

        public override short ReadInt16() { return (short)ReadUInt16(); }

        public override ushort ReadUInt16() { return (ushort)ReadBigEndian(2); }

        public override int ReadInt32() { return (int)ReadUInt32(); }

        public override uint ReadUInt32() { return (uint)ReadBigEndian(4); }

        public override long ReadInt64() { return (long)ReadBigEndian(8); }

        public override ulong ReadUInt64() { return ReadBigEndian(8); }

        /// <summary>Skips reserved (or ignored) fields of the given length.</summary>
        public void SkipReservedBytes(int count)
        {
            if (ReadBytes(count).Length != count)
            {
                throw new EndOfStreamException();
            }
        }

        private ulong ReadBigEndian(int byteCount)
        {
            byte[] bytes = ReadBytes(byteCount);
            if (bytes.Length != byteCount)
            {
                throw new EndOfStreamException();
            }
            ulong value = 0;
            foreach (byte b in bytes)
            {
                value = (value << 8) | b;
            }
            return value;
        }
    }
}

using System;
using System.IO;

namespace Talmevel.Shared.HLS
{
    /// <summary>
    /// Little-endian readers over a block of raw samples (HLSGenerator.GenerateSegmentFromRawSamples): each reads at index
    /// and moves it past what it read, and throws EndOfStreamException when the block is too short.
    /// </summary>
    internal static class MemoryHelper
    {
        public static ReadOnlyMemory<byte> ReadBytes(ReadOnlyMemory<byte> block, int count, ref int index)
        {
            if (count < 0 || index < 0 || index + count > block.Length)
            {
                throw new EndOfStreamException();
            }
            var result = block.Slice(index, count);
            index += count;
            return result;
        }

        public static byte ReadByte(ReadOnlyMemory<byte> block, ref int index)
        {
            return ReadBytes(block, 1, ref index).Span[0];
        }

        public static int ReadInt32(ReadOnlyMemory<byte> block, ref int index)
        {
            return BitConverter.ToInt32(ReadBytes(block, 4, ref index).ToArray(), 0);
        }

        public static uint ReadUInt32(ReadOnlyMemory<byte> block, ref int index)
        {
            return BitConverter.ToUInt32(ReadBytes(block, 4, ref index).ToArray(), 0);
        }

        public static long ReadInt64(ReadOnlyMemory<byte> block, ref int index)
        {
            return BitConverter.ToInt64(ReadBytes(block, 8, ref index).ToArray(), 0);
        }
    }
}

/*
 * Reads an exact number of bytes from a stream. It loops because Read may return fewer bytes than
 * requested, and throws EndOfStreamException if the stream ends first.
 */
using System.IO;

namespace Talmevel.Common.Extensions
{
    public static class StreamExtension
    {
        public static byte[] ReadExactly(this Stream stream, int numBytes)
        {
            var buffer = new byte[numBytes];

            int totalRead = 0;
            while (totalRead < numBytes)
            {
                int read = stream.Read(buffer, totalRead, numBytes - totalRead);
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                totalRead += read;
            }
            return buffer;
        }
    }
}

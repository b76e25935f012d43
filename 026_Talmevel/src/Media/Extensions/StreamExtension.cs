/*
 * Reads a fixed byte count from a stream, looping because one Read call may return fewer bytes
 * than asked.
 */
using System.IO;

namespace Talmevel.Media.Extensions
{
    public static class StreamExtension
    {
        public static byte[] ReadExactly( this Stream stream, int numBytes )
        {
            var bytes = new byte[numBytes];
            int total = 0;
            while( total < numBytes )
            {
                int read = stream.Read( bytes, total, numBytes - total );
                if( read <= 0 ) { break; }
                total += read;
            }
            // The stream ended early, so partial data is never returned.
            if( total < numBytes )
            {
                throw new EndOfStreamException();
            }
            return bytes;
        }
    }
}

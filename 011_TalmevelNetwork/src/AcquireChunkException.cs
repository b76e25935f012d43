/*
 * Wraps another exception as its inner exception, with an empty message.
 */
namespace Talmevel.Network
{
    using System;

    public class AcquireChunkException : Exception
    {
        public AcquireChunkException(Exception innerException)
            : base("", innerException)
        {
        }
    }
}

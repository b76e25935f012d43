/*
 * Holds optional session and stream identifiers and renders whichever are set as a key=value
 * prefix for log messages.
 */
using System;
using System.Text;

namespace Talmevel.Log.Common
{
    public class LoggingContext
    {
        public Guid? SessionPublicId;
        public Guid? StreamPublicId;

        /// <summary>
        /// Enrich a message with logging context
        /// </summary>
        public override string ToString()
        {
            StringBuilder loggingPrefix = new StringBuilder();

            if (SessionPublicId.HasValue)
            {
                loggingPrefix.Append("session=" + SessionPublicId.ToString());
            }
            if (StreamPublicId.HasValue)
            {
                // The comma goes in only after a session part, so a stream alone gives
                // "stream=<guid>". With neither set the result is an empty string.
                if (loggingPrefix.Length > 0)
                {
                    loggingPrefix.Append(",");
                }
                loggingPrefix.Append("stream=" + StreamPublicId.ToString());
            }

            return loggingPrefix.ToString();
        }
    }
}

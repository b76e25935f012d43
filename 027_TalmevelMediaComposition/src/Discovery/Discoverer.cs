using System;
using System.Runtime.InteropServices;
using Talmevel.Common;
using Talmevel.Media.Error;

namespace Talmevel.Media.Composition.Discovery
{
    /// <summary>
    /// Attempts to discover the media composition of a file.
    /// </summary>
    public class Discoverer
    {
        /// <summary>
        /// The default time limit for media discovery.
        /// </summary>
        public static readonly TimeSpan DefaultTimeLimit = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Runs a discovery on a file.
        /// </summary>
        /// <param name="filename">The name of the local media file.  If the file is not that simple it is the job of 
        /// the caller to create a path that GStreamer can use.</param>
        /// <param name="timeLimit">The maximum amount of time to wait for discovery before timing out.</param>
        public static DiscoveredInfo Execute(string filename, TimeSpan timeLimit)
        {
            // The path is handed to GStreamer as given, so only plain local files pass this check;
            // other forms must be prepared by the caller.
            ChkExpect.FileExists( filename, nameof(filename) );

            ulong jsonPointer;
            int jsonLength;

            try
            {
                // The time limit is rounded up to whole seconds, so 1.2 s becomes 2 and any
                // nonzero fraction never shortens the wait.
                NativeApi.DeprecatedNativeApi.Discover( out jsonPointer, out jsonLength, filename, (int)Math.Ceiling( timeLimit.TotalSeconds ) );
            }
            catch ( SEHException e )
            {
                // Rethrown with the file name added so a native failure can be traced to the file
                // that caused it; the original stays as the inner exception.
                throw new SEHException(
                    $"An {nameof( SEHException )} occurred during media discovery of {filename}.",
                    e );
            }

            byte[] jsonBytes = null;
            string jsonText = null;

            // A zero or negative length means the probe returned no JSON, which ends in an Error
            // result below.
            if ( jsonLength > 0 )
            {
                jsonBytes = new byte[jsonLength];

                PanErr getBytesEC = NativeApi.DeprecatedNativeApi.GetBytes(jsonBytes, jsonPointer, jsonLength);
                if ( getBytesEC != PanErr.Success )
                {
                    throw new InvalidOperationException(
                        $"An unexpected error occured while fetching bytes during media discovery of {filename}." );
                }
            }

            // Truncate any trailing \0 or space characters from the end of the byte array.
            if ( jsonBytes != null )
            {
                // Native output may be padded with NULs or spaces; JSON text must end at its last
                // real character.
                int truncatedLength = jsonBytes.Length - 1;
                for ( ; truncatedLength >= 0; truncatedLength-- )
                {
                    byte b = jsonBytes[truncatedLength];
                    if ( b == '\0' || b == ' ' )
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }

                // A buffer of nothing but padding leaves jsonText null and also ends in an Error
                // result.
                if ( truncatedLength >= 0 )
                {
                    jsonText = System.Text.Encoding.UTF8.GetString( jsonBytes, 0, truncatedLength + 1 );
                }
            }

            DiscoveredInfo discoveredInfo = null;

            if ( jsonText != null )
            {
                discoveredInfo = DiscoveredInfo.FromJson( jsonText );
            }

            // Callers always get a non-null result; missing or unusable JSON is reported through
            // ResultCode instead of an exception.
            if ( discoveredInfo == null )
            {
                discoveredInfo = new DiscoveredInfo();
                discoveredInfo.ResultCode = DiscovererResultCode.Error;
            }

            return discoveredInfo;
        }
    }
}

using Talmevel.LoggerLib;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Talmevel.Shared
{
    /// <summary>
    /// Turns exceptions from media jobs into an HRESULT and a permanent-failure flag that decides
    /// whether a job may be retried.
    /// </summary>
    public static class ErrorResults
    {
        /// <summary>
        /// This function will get data out of the exception, when we get error codes passed around that I write, but WCF would not send
        /// through.
        /// 
        /// The HRESULT is only available if the underlying exception is one of the existing media exception types.
        /// The 'permafail' value will be false if it is a type of the media exception that is retryable.
        /// </summary>
        public static void GetHresultAndPermafailedFromException(Exception ex, out uint? hresult, out bool permafail)
        {
            // Defaults for any other exception type: no HRESULT, and the job is treated as
            // retryable.
            hresult = null;
            permafail = false;

            // COMException and Win32Exception both derive from ExternalException. Any other
            // ExternalException subtype keeps the defaults and returns without the MediaException
            // check.
            if (ex is ExternalException)
            {
                if (ex is COMException)
                {
                    COMException ce = (COMException)ex;
                    hresult = GetHResult(ce); ;

                    // A COM failure is permanent unless its code is one of these three timeouts.
                    // To make another code retryable, add it to this list.
                    permafail = hresult != (uint)HRESULTS.EP_GRAPH_PROGRESS_TIMEOUT &&
                                hresult != (uint)HRESULTS.EP_GRAPH_OUTOFMEMORY_TIMEOUT &&
                                hresult != (uint)HRESULTS.EP_GRAPH_HEARTBEAT_TIMEOUT;
                }
                else if (ex is Win32Exception)
                {
                    Win32Exception w32Ex = (Win32Exception)ex;

                    // The int is cast unchecked to uint, keeping its bit pattern. For example,
                    // -2147467259 becomes 2147500037 (0x80004005).
                    hresult = (uint)w32Ex.HResult;

                    // I have not come across any bad exceptions... let's go with this
                    permafail = true;
                }
                return; ////dont do the check for MediaException, all should be com exception
            }
            else if (ex is MediaException)
            {
                MediaException me = (MediaException)ex;

                permafail = me.ShouldPermafail;
                hresult = me.HRESULT;
            }
        }

        /// <summary>
        /// Reads a non-public HResult property by reflection. If the property is not found, the
        /// failure is logged and ErrorCode is used instead.
        /// </summary>
        private static uint GetHResult(COMException e)
        {
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            PropertyInfo pi = e.GetType().GetProperty("HResult", flags);
            if (pi == null)
            {
                Logger.Log(EventDefinition.ErrorResults_GetHResult, e);
                return (uint) e.ErrorCode;
            }
            return (uint)(int)pi.GetValue(e, null);
        }

        /// <summary>
        /// Codes in the 0xA7000000 block, with the high bit set, which marks failure in the HRESULT
        /// layout. They are compared as raw numbers with codes carried by exceptions, so existing
        /// values must not be renumbered or reused. 0xA700001E to 0xA7000022 are unassigned.
        /// </summary>
        public enum HRESULTS : uint
        {
            // All MF_NOT_* errors come first
            EP_FEATURE_NOT_SUPPORTED = 0xA7000000,  // Returned when a feature such as ASF casting is not enabled
            //   or otherwise unavailable
            EP_SAMPLE_TIMES_UNPROCESSABLE = 0xA7000001,  // Could not resolve discontinuities in sample times
            EP_BUFFER_TOO_SMALL = 0xA7000002,  // Returned by GetCurrentSample when it's called w/o adequate buffer space
            //   available.
            EP_NOT_CAPTURING_STREAM_INFO = 0xA7000003,  // Used for synchronization on the "frame available" event
            EP_MEDIA_TYPE_NOT_SUPPORTED = 0xA7000004,  // MediaType is not supported by this implementation

            // Dynamically applied errors come next
            EP_ALREADY_IN_PROCESSING = 0xA7000005,  // Attempted to start another GetSample call before another one completed
            EP_OPERATION_CANCELLED = 0xA7000006,  // Used in case a frame was cancelled before it's finished being processed
            /// <summary>
            /// One of the three codes GetHresultAndPermafailedFromException treats as retryable.
            /// </summary>
            EP_GRAPH_PROGRESS_TIMEOUT = 0xA7000007,  // This means that the graph has frozen and our timeout logic detected it
            EP_NO_VIDEO_STREAM = 0xA7000008,  // Tried to capture video but could not find any video stream on source 
            EP_INVALID_POSITION = 0xA7000009,  // Tried to set the current capture position to an invalid place
            EP_ASFINDEXER_TIMEOUT = 0xA700000A,  // ASFIndexer did not shut down in time
            EP_NOT_IN_PROCESSING = 0xA700000B,  // Got an error when trying to cancel a SampleRequest, wasn't already in progress
            EP_INVALID_STATE_TRANSITION = 0xA700000C,  // Graph state machine got an invalid command
            EP_NO_MORE = 0xA700000D,  // Asked for more data after the end of a capture
            EP_GRAPH_RESTART_REQUIRED = 0xA700000E, // Media sink could not form partial chains, have to shut down and
            // try the proportional strategy.

            // Generic errors first
            EP_MAX_ATTEMPTS_EXCEEDED = 0xA700000F,  // Graph did not start event firing after the max number of attempts
            EP_FILTER_HAS_INCORRECT_PINS = 0xA7000010,  // A filter had an unexpected number of pins (e.g. SourceReader)
            EP_NO_FRAME_SIZE_AVAILABLE = 0xA7000011,  // No frame rate for a video stream in a buffered source reader.
            EP_DEVICE_OPERATION_NOT_SUPPORTED = 0xA7000012, // A device does not have a certain operation

            // More specific generic errors
            EP_ISO_BOX_OVER_2GB_NOT_SUPPORTED = 0xA7000013, // Tried to process an iso box with size >2GB

            // Live player errors
            EP_INVALID_ACTION = 0xA7000014, // Tried to start playback before opening a URL. Applies to live playback.

            // HLS erorrs
            EP_GRAPH_OUTOFMEMORY_TIMEOUT = 0xA7000015, // OutOfMemory detected in HLS Segmenter Graph.
            /// <summary>
            /// One of the three codes GetHresultAndPermafailedFromException treats as retryable.
            /// </summary>
            EP_NO_AVAILABLE_SPACE_IN_NBB = 0xA7000016, // Feature not supported on a current OS version though H264 codec is present in OS
            EP_UNEXPECTED_NO_TOPOLOGY = 0xA7000017,  // Segmenter Topology unexpectedly destroyed - likely i/o error during segment write
            EP_SET_TOPOLOGY_TIMEOUT = 0xA7000018, // Timed out waiting for a call to IMFMediaSession::SetTplogy to complete. 
            /// <summary>
            /// One of the three codes GetHresultAndPermafailedFromException treats as retryable.
            /// </summary>
            EP_GRAPH_HEARTBEAT_TIMEOUT = 0xA7000019, // Timed out waiting for Graph Heartbeat at regular intervals. 
            EP_MF_SESSION_START_TIMEOUT = 0xA700001A, // Timed out waiting for MF Session BeginSession timeout. 
            EP_PROGRESS_CALLBACK_EXCEPTION = 0xA700001B, // Exception thrown while executing progress callbacks

            EP_BUFFER_FULL = 0xA700001C, // Buffer is full- wait for data of current buffer to be written out to disk and then retry.
            EP_SEGMENT_FAIL_NO_IFRAME = 0xA700001D, // Segment was produced with an invalid starte sample since
            // an iFrame was not seen. Segment is dirty.
            EP_HLS_SEGMENTER_LAST_VIDEO_UNEXPECTED = 0xA7000023, // Last video sample was processed without segmentation completing
        }
    }
}

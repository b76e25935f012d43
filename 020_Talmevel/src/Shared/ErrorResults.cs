namespace Talmevel.Shared
{
    using Talmevel.Log.Application;
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Helpers for dealing with error result info.
    /// </summary>
    public static class ErrorResults
    {
        /// <summary>
        /// HRESULTs of interest for error analysis.
        /// </summary>
        public enum HRESULTS : uint
        {
            /// <summary>
            /// Feature not supported.
            /// </summary>
            EP_FEATURE_NOT_SUPPORTED = 0xa7000000,

            /// <summary>
            /// Sample times cannot be processed for the file.
            /// </summary>
            EP_SAMPLE_TIMES_UNPROCESSABLE = 0xa7000001,

            /// <summary>
            /// Extremly long header time (buffering) or another protcol
            /// error - buffer too small.
            /// </summary>
            EP_BUFFER_TOO_SMALL = 0xa7000002,

            /// <summary>
            /// Progress callback fired before we could metadata-capture the last stream.
            /// </summary>
            EP_NOT_CAPTURING_STREAM_INFO = 0xa7000003,

            /// <summary>
            /// Encode target type not supported by the model.
            /// </summary>
            EP_MEDIA_TYPE_NOT_SUPPORTED = 0xa7000004,

            /// <summary>
            /// Unable to run encode while page is still processing. This is an internal, transient error.
            /// </summary>
            EP_ALREADY_IN_PROCESSING = 0xa7000005,

            /// <summary>
            /// Operation is cancelled
            /// </summary>
            EP_OPERATION_CANCELLED = 0xa7000006,

            /// <summary>
            /// Graph progress timeout
            /// </summary>
            EP_GRAPH_PROGRESS_TIMEOUT = 0xa7000007,

            /// <summary>
            /// File has no video
            /// </summary>
            EP_NO_VIDEO_STREAM = 0xa7000008,

            /// <summary>
            /// File requested position is beyund file length
            /// </summary>
            EP_INVALID_POSITION = 0xa7000009,

            /// <summary>
            /// ASF Indexer timeout
            /// </summary>
            EP_ASFINDEXER_TIMEOUT = 0xa700000a,

            /// <summary>
            /// WriteSinkProcessing (in the hook) was called without being in processing.
            /// </summary>
            EP_NOT_IN_PROCESSING = 0xa700000b,

            /// <summary>
            /// A state transition is being requested for the hook which can not occur under the current state
            /// </summary>
            EP_INVALID_STATE_TRANSITION = 0xa700000c,

            /// <summary>
            /// Call to get more samples while the stream is exhausted.
            /// </summary>
            EP_NO_MORE = 0xa700000d,

            /// <summary>
            /// Call to ProcessNoMoreSamples observed without XEND
            /// </summary>
            EP_GRAPH_RESTART_REQUIRED = 0xa700000e,

            /// <summary>
            /// Catch-all hook for max number of encode attempts exceeded.
            /// </summary>
            EP_MAX_ATTEMPTS_EXCEEDED = 0xa700000f,

            /// <summary>
            /// The hook observed that the renderer frame server has either zero
            /// input pins, more than one, or otherwise is unexpected.
            /// </summary>
            EP_FILTER_HAS_INCORRECT_PINS = 0xa7000010,

            /// <summary>
            /// The hook is working on a client that does not have a frame size
            /// available to report.
            /// </summary>
            EP_NO_FRAME_SIZE_AVAILABLE = 0xa7000011,

            /// <summary>
            /// A query to perform an operation against a WVAI device was made,
            /// but that device did not support it for some reason.
            /// </summary>
            EP_DEVICE_OPERATION_NOT_SUPPORTED = 0xa7000012,

            /// <summary>
            /// PP with 64 bit mdat box current unsupported because we need 128 bit mdat box
            /// </summary>
            EP_ISO_BOX_OVER_2GB_NOT_SUPPORTED = 0xa7000013,

            /// <summary>
            /// Action is not valid in the current state
            /// </summary>
            EP_INVALID_ACTION = 0xa7000014,

            /// <summary>
            /// Graph out of memory timeout
            /// </summary>
            EP_GRAPH_OUTOFMEMORY_TIMEOUT = 0xa7000015,

            /// <summary>
            /// Reader sink NBB list is full
            /// </summary>
            EP_NO_AVAILABLE_SPACE_IN_NBB = 0xa7000016,

            /// <summary>
            /// Graph up and running without a topology. Self-recycling.
            /// </summary>
            EP_UNEXPECTED_NO_TOPOLOGY = 0xa7000017,

            /// <summary>
            /// Researches or Devs should filter out TopoLoaders ActivateSourceReader 'errors',
            /// reporting as these result in EP_SET_TOPOLOGY_TIMEOUT in the worker.
            /// </summary>
            EP_SET_TOPOLOGY_TIMEOUT = 0xa7000018,

            /// <summary>
            /// The media pipeline (graph) has not responded within the expected timeframe.
            /// It's assumed to be either unresponsive or hung.
            /// </summary>
            EP_GRAPH_HEARTBEAT_TIMEOUT = 0xa7000019,

            /// <summary>
            /// Unable to start an MF session within the expected timeframe.
            /// It's assumed to be either unresponsive or hung.
            /// </summary>
            EP_MF_SESSION_START_TIMEOUT = 0xa700001a,

            /// <summary>
            /// The exception occured in progress callback.
            /// </summary>
            EP_PROGRESS_CALLBACK_EXCEPTION = 0xa700001b,

            /// <summary>
            /// Buffer is full and sink queue is too small
            /// </summary>
            EP_BUFFER_FULL = 0xa700001c,

            /// <summary>
            /// HLS segmentation process failed to choose a sync point for cutting the segment
            /// </summary>
            EP_SEGMENT_FAIL_NO_IFRAME = 0xa700001d,

            /// <summary>
            /// Unexpected timestamp was found in the payload for the last video sample
            /// </summary>
            EP_HLS_SEGMENTER_LAST_VIDEO_UNEXPECTED = 0xa7000023,
        }

        /// <summary>
        /// Gets the HRESULT and Permafail state from the given exception
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="hresult">The HRESULT of the exception, if any.</param>
        /// <param name="permafail">Whether the error should permafail.</param>
        public static void GetHresultAndPermafailedFromException(Exception ex, out uint? hresult, out bool permafail)
        {
            // The outputs are set up front because every out parameter must be assigned on all
            // paths, including the unmatched ones.
            hresult = null;
            permafail = false;
            // Exceptions that are neither COM, Win32 nor MediaException leave hresult null and
            // permafail false, so the caller retries them.
            if (ex is ExternalException)
            {
                if (ex is COMException)
                {
                    hresult = GetHResult((COMException)ex);
                    // Only the three graph timeouts (progress, out of memory, heartbeat) are
                    // treated as retryable; every other COM HRESULT, including ones not in the
                    // enum, fails the job for good.
                    permafail =
                        (hresult != (uint)HRESULTS.EP_GRAPH_PROGRESS_TIMEOUT)
                        && (hresult != (uint)HRESULTS.EP_GRAPH_OUTOFMEMORY_TIMEOUT)
                        && (hresult != (uint)HRESULTS.EP_GRAPH_HEARTBEAT_TIMEOUT);
                }
                else if (ex is System.ComponentModel.Win32Exception)
                {
                    // The signed HResult is reinterpreted as unsigned, so a negative value such as
                    // -2147467259 becomes 0x80004005.
                    hresult = (uint)ex.HResult;
                    permafail = true;
                }
            }
            else if (ex is MediaException)
            {
                // A MediaException carries its own decision, and its HRESULT may be null when it
                // was built without one.
                permafail = ((MediaException)ex).ShouldPermafail;
                hresult = ((MediaException)ex).HRESULT;
            }
        }

        /// <summary>
        /// Gets the HRESULT of the COM exception through its non-public HResult property,
        /// falling back to ErrorCode when that property cannot be found.
        /// </summary>
        /// <param name="e">The exception.</param>
        private static uint GetHResult(COMException e)
        {
            var componentFlags = BindingFlags.Instance | BindingFlags.NonPublic;
            // The property is looked up by name through reflection; if the runtime does not expose
            // it this way, the lookup returns null rather than throwing.
            PropertyInfo errorCodeProperty = e.GetType().GetProperty("HResult", componentFlags);
            if (errorCodeProperty == null)
            {
                // The missing property is logged so the fallback to ErrorCode can be noticed, and
                // the method still returns a value.
                ApplicationLogger.Log(EventDefinition.ErrorResults_GetHResult, e);
                return (uint)e.ErrorCode;
            }

            // The boxed value is unboxed as its int runtime type and then reinterpreted as
            // unsigned.
            return (uint)(int)errorCodeProperty.GetValue(e, null);
        }
    }
}

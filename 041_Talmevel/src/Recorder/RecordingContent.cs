namespace Talmevel.Recorder
{
    using System;

    /// <summary>
    /// Generic handler so each content kind carries its own payload type through ContentEventArgs.
    /// </summary>
    public delegate void ContentEventHandler<T>(object sender, ContentEventArgs<T> e);

    /// <summary>
    /// Specifies the HistogramType for the audio device.
    /// </summary>
    public enum AudioHistogramType
    {
        /// <summary>
        /// The audio device is a Mono device.
        /// </summary>
        Mono,

        /// <summary>
        /// The audio device is a stereo device.
        /// </summary>
        Stereo
    }

    /// <summary>
    /// The status of the event logs of a recording on their way to the server (the event-log uploader's state file)
    /// </summary>
    public enum EventLogStatus
    {
        /// <summary>
        /// Waiting to be exported from the event log.
        /// </summary>
        EventLogNotGenerated,

        /// <summary>
        /// Has been exported and compressed on this computer.
        /// </summary>
        EventLogGenerated,

        /// <summary>
        /// Uploading from this computer
        /// </summary>
        Uploading,

        /// <summary>
        /// The events have been uploaded and are ready for deleting.
        /// </summary>
        Uploaded,

        /// <summary>
        /// An error occurred; no further attempt is made
        /// </summary>
        Failure
    }

    /// <summary>
    /// Values follow the DirectShow event code numbers, so the raw code from a graph can be cast
    /// straight to this enum.
    /// </summary>
    public enum GraphEventCode
    {
        EC_COMPLETE = 0x01,
        EC_USERABORT = 0x02,
        EC_ERRORABORT = 0x03,
        EC_TIME = 0x04,
        EC_REPAINT = 0x05,
        EC_STREAM_ERROR_STOPPED = 0x06,
        EC_STREAM_ERROR_STILLPLAYING = 0x07,
        EC_ERROR_STILLPLAYING = 0x08,
        EC_PALETTE_CHANGED = 0x09,
        EC_VIDEO_SIZE_CHANGED = 0x0A,
        EC_QUALITY_CHANGE = 0x0B,
        EC_SHUTTING_DOWN = 0x0C,
        EC_CLOCK_CHANGED = 0x0D,
        EC_PAUSED = 0x0E,
        EC_OPENING_FILE = 0x10,
        EC_BUFFERING_DATA = 0x11,
        EC_FULLSCREEN_LOST = 0x12,
        EC_ACTIVATE = 0x13,
        EC_NEED_RESTART = 0x14,
        EC_WINDOW_DESTROYED = 0x15,
        EC_DISPLAY_CHANGED = 0x16,
        EC_STARVATION = 0x17,
        EC_OLE_EVENT = 0x18,
        EC_NOTIFY_WINDOW = 0x19,
        EC_STREAM_CONTROL_STOPPED = 0x1A,
        EC_STREAM_CONTROL_STARTED = 0x1B,
        EC_END_OF_SEGMENT = 0x1C,
        EC_SEGMENT_STARTED = 0x1D,
        /// <summary>
        /// Sent when the media length of the graph changes.
        /// </summary>
        EC_LENGTH_CHANGED = 0x1E,	// NOTE: media length has changed in DShow graph

        EC_DEVICE_LOST = 0x1F,
        EC_SAMPLE_NEEDED = 0x20,
        EC_PROCESSING_LATENCY = 0x21,
        EC_SAMPLE_LATENCY = 0x22,
        EC_SCRUB_TIME = 0x23,
        EC_STEP_COMPLETE = 0x24,
        EC_TIMECODE_AVAILABLE = 0x30,
        EC_EXTDEVICE_MODE_CHANGE = 0x31,
        EC_STATE_CHANGE = 0x32,
        EC_GRAPH_CHANGED = 0x50,
        EC_CLOCK_UNSET = 0x51,
        EC_VMR_RENDERDEVICE_SET = 0x53,
        /// <summary>
        /// These three are flag values for the VMR render device, not event codes; they overlap
        /// EC_COMPLETE, EC_USERABORT and EC_TIME.
        /// </summary>
        VMR_RENDER_DEVICE_OVERLAY = 0x00000001,
        VMR_RENDER_DEVICE_VIDMEM = 0x00000002,
        VMR_RENDER_DEVICE_SYSMEM = 0x00000004,
        EC_VMR_SURFACE_FLIPPED = 0x54,
        EC_VMR_RECONNECTION_FAILED = 0x55,
        EC_PREPROCESS_COMPLETE = 0x56,
        EC_CODECAPI_EVENT = 0x57,
        EC_WMT_INDEX_EVENT = 0x251,
        EC_WMT_EVENT = 0x252,
        EC_BUILT = 0x300,
        EC_UNBUILT = 0x301,
        EC_SKIP_FRAMES = 0x25,
        EC_PLEASE_REOPEN = 0x40,
        EC_STATUS = 0x41,
        EC_MARKER_HIT = 0x42,
        EC_LOADSTATUS = 0x43,
        EC_FILE_CLOSED = 0x44,
        EC_ERRORABORTEX = 0x45,
        /// <summary>
        /// EC_NEW_PIN and EC_RENDER_FINISHED share values with EC_SAMPLE_NEEDED and
        /// EC_PROCESSING_LATENCY, so a switch on this enum cannot list both names of a pair, and
        /// ToString returns only one of them.
        /// </summary>
        EC_NEW_PIN = 0x20,
        EC_RENDER_FINISHED = 0x21,
        EC_EOS_SOON = 0x46,
        EC_CONTENTPROPERTY_CHANGED = 0x47,
        EC_BANDWIDTHCHANGE = 0x48,
        EC_VIDEOFRAMEREADY = 0x49,
    }

    /// <summary>
    /// Flags are combined with bitwise OR; bit 28 is kept apart from the sink-type bits so it can
    /// be set alongside them.
    /// </summary>
    [Flags]
    public enum CreateSinkFlags : uint
    {
        None = 0,

        CreateFileSink = 1,

        CreateNetworkSink = 2,

        /// <summary>
        /// With this set, failing to create the network sink does not fail the whole sink creation.
        /// </summary>
        IgnoreNetworkCreationSinkFailures = 1 << 28,

        /// <summary>
        /// All sets every bit, including IgnoreNetworkCreationSinkFailures.
        /// </summary>
        All = uint.MaxValue,
    }
}

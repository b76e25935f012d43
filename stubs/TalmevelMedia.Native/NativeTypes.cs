// Stand-in for the native types of 018's C++/CLI capture and encode assembly (DirectShow, DirectShow Editing Services,
// Windows Media Format, Win32 display structs and the product's own native filter classes). The native half is not
// in the tree and is not rebuilt here: these are opaque placeholders so that the managed half's pointer fields and
// signatures compile. Nothing here creates such an object; every pointer of these types stays null.
using System;

public struct IUnknown { }
public struct IBaseFilter { }
public struct IGraphBuilder { }
public struct ICaptureGraphBuilder2 { }
public struct IMediaControl { }
public struct IMediaSeeking { }
public struct IMediaEventEx { }
public struct IMediaDet { }
public struct IAMDroppedFrames { }
public struct IAMTimeline { }
public struct IAMTimelineGroup { }
public struct IAMTimelineObj { }
public struct IRenderEngine { }
public struct IWMProfile { }
public struct _AMMediaType { }
public struct tagQuality { }
public struct _devicemodeW { }
public struct _DISPLAY_DEVICEW { }
public struct CCritSec { }
public struct CProgressTracker { }
public struct CMediaInfoDetector { }
public struct CPushPinBitmapSet { }
public struct CTimelineSrcCollection { }
public struct TalmevelFrameRate { }
public struct IVideoPreview { }
public struct IImageGrabberBuffer { }
public struct ISampleTrackerFilter { }
public struct ISampleTimeSanitizationWorker { }
public struct IHLSSinkCallbackSink { }
public struct HLSSinkNativeManagedInteropHelper { }

/// <summary>
/// A COM GUID as the native code passes it by value (DirectShow category CLSIDs, GUID_NULL).
/// </summary>
public struct _GUID
{
    public Guid Value;

    public _GUID(string f_strGuid)
    {
        Value = new Guid(f_strGuid);
    }
}

namespace FilterCommon
{
    public struct StreamDescription { }
}

/// <summary>
/// The native module's operator delete for the muxers' stream descriptions.
/// </summary>
static unsafe class MediaTalmevelMediaModule
{
    // No stream description is ever allocated here (the muxers never run), so there is nothing to free.
    internal static void delete(FilterCommon.StreamDescription* f_pDesc)
    {
    }
}

// Stand-in for the native global functions of 018's C++/CLI capture and encode assembly (the other half of Module1).
// DirectShow and its capture devices are Windows components that are not rebuilt here: device enumeration finds no
// devices, and every function that would build or run a filter graph returns VFW_E_NO_CAPTURE_HARDWARE, which
// TraceThrowExceptionFailure turns into an exception saying that capture is not available here.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Talmevel.Media;

unsafe partial class Module1
{
    /// <summary>
    /// DirectShow's "no capture hardware is available" HRESULT.
    /// </summary>
    internal const int VFW_E_NO_CAPTURE_HARDWARE = unchecked((int)0x80040218);

    internal static readonly _GUID GUID_NULL = new _GUID("00000000-0000-0000-0000-000000000000");
    internal static readonly _GUID CLSID_VideoInputDeviceCategory = new _GUID("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    internal static readonly _GUID CLSID_AudioInputDeviceCategory = new _GUID("33D9A762-90C8-11d0-BD43-00A0C911CE86");
    internal static readonly _GUID CLSID_AudioRendererCategory = new _GUID("E0F158E1-CB04-11d0-BD4E-00A0C911CE86");

    /// <summary>
    /// Lists the devices of a DirectShow device category. There is no system device enumerator here, so no category
    /// has devices.
    /// </summary>
    internal static List<RecordableDeviceDescription> GetDevicesForCategory(_GUID f_guidCategory)
    {
        return new List<RecordableDeviceDescription>();
    }

    /// <summary>
    /// Logs and throws a failed HRESULT; a succeeded one passes.
    /// </summary>
    internal static void TraceThrowExceptionFailure(int f_hr)
    {
        if (f_hr >= 0)
        {
            return;
        }

        string message = f_hr == VFW_E_NO_CAPTURE_HARDWARE
            ? "Capture is not available here: DirectShow and its capture devices are missing."
            : string.Format("Native media call failed with HRESULT 0x{0:X8}.", f_hr);
        Talmevel.LoggerLib.NativeLogger.Error(message, new object[0]);
        throw new COMException(message, f_hr);
    }

    internal static void Sleep(uint f_dwMilliseconds)
    {
        System.Threading.Thread.Sleep((int)f_dwMilliseconds);
    }

    internal static TalmevelFrameRate* InitFrameRate(TalmevelFrameRate* frameRate, double f_dValue, uint f_dwPrecision)
    {
        TraceThrowExceptionFailure(VFW_E_NO_CAPTURE_HARDWARE);
        return frameRate;
    }

    internal static int CreateConnectedFilter(IGraphBuilder* f_pGraph, ICaptureGraphBuilder2* f_pBuilder, IUnknown* f_pUpstream, IBaseFilter* f_pDownstream, _GUID f_uuidNewFilterCLSID, _GUID f_uuidCategory, char* f_wszNewFilterLabel, IBaseFilter** f_ppNewFilter)
    {
        *f_ppNewFilter = null;
        return VFW_E_NO_CAPTURE_HARDWARE;
    }

    internal static int CreateMediaInfoDetector(char* f_wszFilename, char* f_wszSecondFilename, Talmevel.Shared.Media.ProgressSettings f_pProgressSettings, CMediaInfoDetector** f_ppNewInstance)
    {
        *f_ppNewInstance = null;
        return VFW_E_NO_CAPTURE_HARDWARE;
    }

    internal static void AspectRatioCopyConstruct(AspectRatio* A_0, AspectRatio* A_1)
    {
        *A_0 = *A_1;
    }

    internal static void AspectRatioDestruct(AspectRatio* A_0)
    {
    }

    internal static void axnq(NativeHandle* target, NativeHandle* source)
    {
        *target = *source;
    }

    // No native handle is ever opened here, so there is nothing to close.
    internal static void axnp(NativeHandle* target)
    {
    }

    internal static void __ExceptionPtrCopy(std.exception_ptr* target, std.exception_ptr* source)
    {
        *target = *source;
    }

    internal static void __ExceptionPtrDestroy(std.exception_ptr* target)
    {
    }

    // The native buffers and helpers these free are never allocated here (no graph is built), so they stay null.
    internal static void delete(void* f_p, ulong f_cb)
    {
    }

    internal static void DeleteInteropHelper(HLSSinkNativeManagedInteropHelper* f_pHelper, uint f_dwFlags)
    {
    }
}

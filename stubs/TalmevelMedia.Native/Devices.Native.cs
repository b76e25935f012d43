// Stand-in for the native halves of 018's capture devices (CRecordableDevice, CVideoDevice, CAudioDevice), which build
// and run a DirectShow capture graph in C++/CLI. Devices are not rebuilt here: a device keeps what it is given and the
// renderers added to it, and Start reports, through the renderers, that capture is not available here.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Talmevel.Media
{
    public partial class CRecordableDevice
    {
        /// <summary>
        /// Window message Windows sends when devices arrive or leave.
        /// </summary>
        public static int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// Reads the graph events queued on the media event handle given in a WM_GRAPHEVENT message. No graph runs
        /// here, so none are queued.
        /// </summary>
        public static List<GraphEventInterop> DecodeGraphEvents(IntPtr f_hMediaEvent)
        {
            return new List<GraphEventInterop>();
        }

        /// <summary>
        /// Builds the graph: each added renderer connects to the device's output, then the graph runs. No renderer can
        /// connect to a capture device here, so this throws a COMException with VFW_E_NO_CAPTURE_HARDWARE.
        /// </summary>
        public virtual unsafe void Start()
        {
            foreach (CRenderer pRenderer in m_lstRenderers)
            {
                if (pRenderer != null)
                {
                    Module1.TraceThrowExceptionFailure(pRenderer.Render((IUnknown*)m_pDevice));
                }
            }

            Module1.TraceThrowExceptionFailure(Module1.VFW_E_NO_CAPTURE_HARDWARE);
        }

        /// <summary>
        /// Stops the graph. None was started here, so there is nothing to stop.
        /// </summary>
        public virtual void Stop()
        {
        }

        /// <summary>
        /// Frame interval of the negotiated video format, in 100 ns units; 0 while no format is negotiated.
        /// </summary>
        public virtual long GetCurrentFrameInterval()
        {
            return 0;
        }

        public virtual void AddSmoothStreamingSink(string strFilePrefix, out int lAudioBPS, List<int> lstVideoBPS, List<int> lstMaxPixels, double dTargetFPS, out List<string> lstOutputFiles, SSFCallbacks ssfCallbacks, bool fUseH264Aac)
        {
            AddSmoothStreamingSink(strFilePrefix, out lAudioBPS, lstVideoBPS, lstMaxPixels, dTargetFPS, -1, out lstOutputFiles, ssfCallbacks, fUseH264Aac);
        }

        /// <summary>
        /// Adds a Smooth Streaming encoder sink. The encoder filters are not available here.
        /// </summary>
        public virtual void AddSmoothStreamingSink(string strFilePrefix, out int lAudioBPS, List<int> lstVideoBPS, List<int> lstMaxPixels, double dTargetFPS, double dPixelAspectRatio, out List<string> lstOutputFiles, SSFCallbacks ssfCallbacks, bool fUseH264Aac)
        {
            lAudioBPS = -1;
            lstOutputFiles = new List<string>();
            Module1.TraceThrowExceptionFailure(Module1.VFW_E_NO_CAPTURE_HARDWARE);
        }

        /// <summary>
        /// Sets the sample trackers to block (drop) audio or video samples. The trackers are graph filters, and no
        /// graph is built here.
        /// </summary>
        public virtual unsafe void ConfigureSampleTrackers(bool f_fBlockAudio, bool f_fBlockVideo)
        {
        }

        /// <summary>
        /// True when the graph holds a sample tracker of this type; no graph is built here.
        /// </summary>
        public virtual unsafe bool SampleTrackingSupported(SampleTrackerType f_type)
        {
            return m_ppSampleTrackers != null && m_ppSampleTrackers[(int)f_type] != null;
        }

        public virtual void ResetMediaSampleCounters()
        {
        }

        /// <summary>
        /// Samples counted by the tracker of this type; without trackers, none.
        /// </summary>
        public virtual long GetMediaSampleCount(SampleTrackerType f_type)
        {
            return 0;
        }

        /// <summary>
        /// The device's property page (IDeviceSettings of the video and audio devices); there is no device filter here to show one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsDeviceSettingsDialogSupported()
        {
            return false;
        }

        public int ShowDeviceSettingsDialog(IntPtr f_hRootWnd, IntPtr f_hPreviewWnd, [MarshalAs(UnmanagedType.U1)] bool f_fDisablePreviewBeforeShowingSettings)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        private void ReleaseResources()
        {
        }
    }

    public partial class CVideoDevice
    {
        /// <summary>
        /// With an audio device, the device records that device's audio instead of its own (GetPrimaryAudioSource),
        /// with the system's audio mixed in when asked; no graph is built here to mix it in.
        /// </summary>
        public CVideoDevice(string f_strDeviceID,
            int f_lOverrideFrameTimes,
            int f_lMaxPixels,
            [MarshalAs(UnmanagedType.U1)] bool f_fScaleBandwidth,
            int f_lDeviceOperationTimeoutMs,
            int f_lResolutionDetectionLimitOverride,
            [MarshalAs(UnmanagedType.U1)] bool f_fPreferMJPG,
            [MarshalAs(UnmanagedType.U1)] bool f_fUseTalmevelMJPGDecompressor,
            [MarshalAs(UnmanagedType.U1)] bool f_fIgnoreAspectRatio,
            RecordableDeviceDescription f_pAudioDeviceDescription = null,
            [MarshalAs(UnmanagedType.U1)] bool f_fCaptureSystemAudio = false)
        {
            m_pAudioDeviceDescription = f_pAudioDeviceDescription;
            m_lOverrideFrameTimes = f_lOverrideFrameTimes;
            m_lMaxPixels = f_lMaxPixels;
            m_bScaleBandwidth = f_fScaleBandwidth;
            m_lDeviceOperationTimeoutMs = f_lDeviceOperationTimeoutMs;
            m_lResolutionDetectionLimitOverride = f_lResolutionDetectionLimitOverride;
            m_fPreferMJPG = f_fPreferMJPG;
            m_fUseTalmevelMJPGDecompressor = f_fUseTalmevelMJPGDecompressor;
            m_fIgnoreAspectRatio = f_fIgnoreAspectRatio;
        }

        /// <summary>
        /// The frames dropped and delivered (IAMDroppedFrames); no device delivers frames here, so there are no counts.
        /// </summary>
        public bool GetDroppedFrames(out int dropped, out int total)
        {
            dropped = 0;
            total = 0;
            return false;
        }

        /// <summary>
        /// Whether the device's format was scaled down to fit its bandwidth when it started (no device starts here).
        /// </summary>
        public bool BandwidthWasScaled()
        {
            return m_fBandwidthWasScaled != 0;
        }

        private void ReleaseResources()
        {
        }
    }

    public partial class CAudioDevice
    {
        /// <summary>
        /// Adds a renderer on the microphone branch or on the system-audio branch of the graph. The device owns it
        /// like any other renderer and renders it on Start.
        /// </summary>
        public virtual void AddAudioRenderer(CRenderer f_pRenderer, [MarshalAs(UnmanagedType.U1)] bool f_fSystemAudio)
        {
            AddRenderer(f_pRenderer);
        }

        private void ReleaseResources()
        {
        }
    }
}

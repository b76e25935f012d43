using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Interop;
using Talmevel.Media;

namespace Talmevel.Recorder
{
    /// <summary>
    /// A capture device whose recording the recorder drives the same way: a fresh device graph with the stream's
    /// renderers is started on StartRecording (the stream's start time set), and stopped and released on
    /// StopRecording (its end time set).
    /// </summary>
    public abstract class CaptureDevice : RecordableWithAudio
    {
        protected CaptureDevice(RecordableDeviceDescription desc, bool hasUIThread, Mutex deviceOperationMutex, bool supportThumbnails)
            : base(desc, hasUIThread, deviceOperationMutex, supportThumbnails)
        {
        }

        public override bool RecordsStream
        {
            get { return true; }
        }

        /// <summary>
        /// Builds the device graph (m_device).
        /// </summary>
        protected abstract void CreateDevice();

        protected abstract void StartPreview(DeviceOperationArgs args);

        protected override bool PerformDeviceOperation(DeviceOperation op, DeviceOperationArgs args)
        {
            switch (op)
            {
                case DeviceOperation.StartPreview:
                    CheckDeviceConnected();
                    StartPreview(args);
                    break;

                case DeviceOperation.StartRecording:
                    CheckDeviceConnected();
                    CleanupAudioDeviceProperties();
                    CleanupDevice();
                    CreateDevice();
                    SetupRecordingSinks(args);
                    ConfigureSampleTrackers(args.IsPrimary);
                    StartDevice(args.IsPrimary, false);
                    args.Stream.StartTime = DateTime.Now;
                    break;

                case DeviceOperation.StopRecording:
                    if (m_device != null)
                    {
                        StopDevice(args.IsPrimary);
                    }

                    if (args.Stream != null)
                    {
                        args.Stream.EndTime = DateTime.Now;
                    }

                    CleanupDevice();
                    break;
            }

            return true;
        }
    }

    /// <summary>
    /// A video capture device (camera, capture card, screen): previews into its VideoHost and records its
    /// stream's MP4 renditions (with its own or an override audio source, and the histogram when primary).
    /// </summary>
    public partial class VideoDevice : CaptureDevice
    {
        private const int DeviceOperationTimeoutMs = 30000;

        public VideoDevice(RecordableDeviceDescription desc, bool hasUIThread, Mutex deviceOperationMutex, bool supportThumbnails, VideoHost videoHost)
            : base(desc, hasUIThread, deviceOperationMutex, supportThumbnails)
        {
            VideoHost = videoHost;
        }

        /// <summary>
        /// The window the preview is drawn in.
        /// </summary>
        public VideoHost VideoHost { get; set; }

        /// <summary>
        /// The device's frame interval in 100 ns units (0 until it has started).
        /// </summary>
        public long FrameIntervalHNS
        {
            get { return m_device != null ? m_device.GetCurrentFrameInterval() : 0; }
        }

        /// <summary>
        /// The format the device started with, and whether it scaled it down to fit its bandwidth.
        /// </summary>
        public BandwidthScalingInfo BandwidthScalingInfo
        {
            get
            {
                return new BandwidthScalingInfo
                {
                    DeviceName = Info.Name,
                    BandwidthWasScaled = (m_device as CVideoDevice)?.BandwidthWasScaled() ?? false,
                    Width = Info.VideoWidth,
                    Height = Info.VideoHeight,
                    FrameInterval = FrameIntervalHNS,
                };
            }
        }

        public override void ShowDeviceProperties(IntPtr rootHwnd)
        {
            m_device?.ShowDeviceSettingsDialog(rootHwnd, VideoHost?.Handle ?? IntPtr.Zero, true);
        }

        protected override void StartPreview(DeviceOperationArgs args)
        {
            if (args.VideoHost != null)
            {
                VideoHost = args.VideoHost;
            }

            if (m_device == null)
            {
                CreateDevice();
            }

            StartDevice(args.IsPrimary, true);
        }

        protected override void CreateDevice()
        {
            m_device = new CVideoDevice(
                Info.DeviceID,
                (int)Properties.Common.Default.OverrideFrameTimes,
                Properties.Common.Default.PrimaryQualitySettings.MaxPixelCount,
                true,
                DeviceOperationTimeoutMs,
                0,
                false,
                false,
                false,
                m_audioDevice,
                m_captureSystemAudio);
            CanShowDeviceSettings = m_device.IsDeviceSettingsDialogSupported();
        }
    }

    /// <summary>
    /// An audio capture device: meters its level in preview and records its stream's audio (and histogram when
    /// primary), with the system's audio mixed in when asked.
    /// </summary>
    public class AudioDevice : CaptureDevice
    {
        public AudioDevice(RecordableDeviceDescription desc, bool hasUIThread, Mutex deviceOperationMutex, bool supportThumbnails)
            : base(desc, hasUIThread, deviceOperationMutex, supportThumbnails)
        {
        }

        protected override void StartPreview(DeviceOperationArgs args)
        {
            if (m_device == null)
            {
                CreateDevice();
                AddHistogramAndVUMeterCallback(args.CaptureSystemAudio, null);
            }

            StartDevice(args.IsPrimary, true);
        }

        protected override void CreateDevice()
        {
            m_device = new CAudioDevice();
        }
    }

    /// <summary>
    /// The child window a video device's preview is drawn in, hosted in the recorder's WPF window.
    /// </summary>
    public class VideoHost : HwndHost
    {
        private const int WS_CHILD = 0x40000000;
        private const int WS_VISIBLE = 0x10000000;
        private const int WS_CLIPCHILDREN = 0x02000000;

        protected override HandleRef BuildWindowCore(HandleRef hwndParent)
        {
            IntPtr hwnd = CreateWindowEx(0, "static", string.Empty, WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN, 0, 0, 1, 1, hwndParent.Handle, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            return new HandleRef(this, hwnd);
        }

        protected override void DestroyWindowCore(HandleRef hwnd)
        {
            DestroyWindow(hwnd.Handle);
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, int dwStyle, int x, int y, int nWidth, int nHeight,
            IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyWindow(IntPtr hwnd);
    }
}

using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media;
using Microsoft.Office.Interop.PowerPoint;
using Talmevel.LoggerLib;
using Talmevel.Media;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Records a PowerPoint slide show as events: while recording, each slide show that runs becomes an event
    /// target (a copy of its presentation, "&lt;recording&gt;\&lt;target&gt;.pptx"), and each slide shown an event with its
    /// slide number; when slides are generated on this machine, each slide's picture is written to the target's
    /// "images" folder and uploaded with the recording. PowerPoint is reached through its running application
    /// object; where PowerPoint is not installed the recorder is not available.
    /// </summary>
    public partial class PowerPointRecorder : Recordable
    {
        /// <summary>
        /// The device id presets name PowerPoint capture by.
        /// </summary>
        public const string PPTDeviceID = "@powerpoint";

        private const string ProgId = "PowerPoint.Application";

        private readonly object sync = new object();
        private Microsoft.Office.Interop.PowerPoint.Application application;
        private EventStream eventStream;
        private EventTarget currentTarget;
        private DeviceEventReceivedDelegate onEvent;

        public enum PowerPointState
        {
            NotAvailable,
            NotRunning,
            Running,
            Recording,
        }

        public PowerPointRecorder(bool preview)
            : base(new RecordableDeviceDescription { DeviceID = PPTDeviceID, Name = "PowerPoint", MediaType = DeviceMediaType.Slide }, preview, null, false)
        {
            State = IsPowerPointInstalled ? PowerPointState.NotRunning : PowerPointState.NotAvailable;
        }

        /// <summary>
        /// Raised with the picture of each slide shown (the preview's image comes from it).
        /// </summary>
        public event ContentEventHandler<Bitmap> SlidePreviewChanged;

        public PowerPointState State { get; private set; }

        private ImageSource imageSource;

        /// <summary>
        /// The preview's picture of the slide last shown.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return imageSource; }
            set
            {
                imageSource = value;
                FirePropertyChanged("ImageSource");
            }
        }

        public override bool RecordsEvents
        {
            get { return true; }
        }

        /// <summary>
        /// True when PowerPoint is registered on this machine.
        /// </summary>
        public static bool IsPowerPointInstalled
        {
            get
            {
                try
                {
                    return Type.GetTypeFromProgID(ProgId) != null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Looks PowerPoint's class up once at start-up, which makes an Office installed on demand register it
        /// before the recorder first needs it.
        /// </summary>
        public static void JumpStartClickToRunPPT()
        {
            bool installed = IsPowerPointInstalled;
            Logger.Log(EventDefinition.PowerPointRecorder_Installed, installed);
        }

        protected override bool PerformDeviceOperation(DeviceOperation op, DeviceOperationArgs args)
        {
            switch (op)
            {
                case DeviceOperation.StartRecording:
                    StartCapture(args);
                    break;

                case DeviceOperation.StopRecording:
                    StopCapture();
                    break;
            }

            return true;
        }

        private void StartCapture(DeviceOperationArgs args)
        {
            lock (sync)
            {
                eventStream = args.EventStream;
                onEvent = args.OnEvent;
                application = (Microsoft.Office.Interop.PowerPoint.Application)Marshal.GetActiveObject(ProgId);
                application.SlideShowBegin += OnSlideShowBegin;
                application.SlideShowNextSlide += OnSlideShowNextSlide;
                application.SlideShowEnd += OnSlideShowEnd;
                application.ProtectedViewWindowActivate += OnProtectedViewWindowActivate;
                State = PowerPointState.Recording;

                // A show already running when recording starts is captured from its current slide.
                if (application.SlideShowWindows.Count > 0)
                {
                    OnSlideShowBegin(application.SlideShowWindows[1]);
                }
            }
        }

        private void StopCapture()
        {
            lock (sync)
            {
                if (application != null)
                {
                    application.SlideShowBegin -= OnSlideShowBegin;
                    application.SlideShowNextSlide -= OnSlideShowNextSlide;
                    application.SlideShowEnd -= OnSlideShowEnd;
                    application.ProtectedViewWindowActivate -= OnProtectedViewWindowActivate;
                    Marshal.ReleaseComObject(application);
                    application = null;
                }

                currentTarget = null;
                eventStream = null;
                State = IsPowerPointInstalled ? PowerPointState.Running : PowerPointState.NotAvailable;
            }
        }

        private void OnSlideShowBegin(SlideShowWindow window)
        {
            lock (sync)
            {
                if (eventStream == null)
                {
                    return;
                }

                var target = new EventTarget
                {
                    EventContentOnClient = Properties.Common.Default.PPTAllowCaptureEventContentOnClient && Properties.Common.Default.GenerateSlides
                };
                string sourcePath = Path.Combine(eventStream.RecordingDir, target.PublicID + ".pptx");
                window.Presentation.SaveCopyAs(sourcePath);
                target.EventSource = new FileInfo { FilePath = sourcePath, FileUploadStatus = FileUploadStatus.Waiting };
                target.EventSource.Synchronize();

                eventStream.EventTargets.Add(target);
                currentTarget = target;
            }

            OnSlideShowNextSlide(window);
        }

        private void OnSlideShowNextSlide(SlideShowWindow window)
        {
            DeviceEventReceivedDelegate notify;
            string slideImage = null;
            lock (sync)
            {
                if (currentTarget == null)
                {
                    return;
                }

                Slide slide = window.View.Slide;
                currentTarget.Events.Add(new DeviceEvent { TimeStamp = DateTime.Now, Data = slide.SlideIndex.ToString() });

                if (currentTarget.EventContentOnClient)
                {
                    string imagesDir = Path.Combine(eventStream.RecordingDir, currentTarget.PublicID.ToString(), "images");
                    Directory.CreateDirectory(imagesDir);
                    string imagePath = Path.Combine(imagesDir, slide.SlideIndex + ".png");
                    if (!File.Exists(imagePath))
                    {
                        slide.Export(imagePath, "PNG");
                        var image = new FileInfo { FilePath = imagePath, FileUploadStatus = FileUploadStatus.Waiting, FileType = FileType.Image };
                        image.Synchronize();
                        currentTarget.EventFiles.Add(image);
                    }

                    slideImage = imagePath;
                }

                notify = onEvent;
            }

            if (slideImage != null && SlidePreviewChanged != null)
            {
                // The handler may read the picture later on its own thread, so it is not disposed here.
                SlidePreviewChanged(this, new ContentEventArgs<Bitmap>(new Bitmap(slideImage)));
            }

            notify?.Invoke(this);
        }

        private void OnSlideShowEnd(Presentation presentation)
        {
            lock (sync)
            {
                currentTarget = null;
            }
        }

        private void OnProtectedViewWindowActivate(ProtectedViewWindow window)
        {
            OnDeviceNotification?.Invoke(this, DeviceNotificationType.PowerPointProtectedViewWindowActivate);
        }
    }
}

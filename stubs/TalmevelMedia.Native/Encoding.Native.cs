// Stand-in for the native halves of 018's encoders and detectors (CMediaEncoder's DirectShow Editing Services timeline,
// CAVSyncTranscoder, CMediaDetector, FrameGrabber/DESFrameGrabber over IMediaDet, CGraphWrapperImpl, DisplayMode),
// which are C++/CLI over Windows components. They are not rebuilt here: asking one to run reports
// VFW_E_NO_CAPTURE_HARDWARE (capture is not available here), and as nothing native is ever allocated, their releases
// have nothing to free.
using Talmevel.Shared.Media;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media
{
    public partial class CMediaEncoder
    {
        /// <summary>
        /// Encodes the audio and video files into the added renderers on an editing-services timeline.
        /// </summary>
        public void EncodeMediaFiles(MediaFile f_pAudioFile, MediaFile f_pVideoFile, double f_dVideoStartOffset, bool f_fRemux, bool f_fEnforceMediaType, bool f_fNormalizeSamples)
        {
            Module1.TraceThrowExceptionFailure(Module1.VFW_E_NO_CAPTURE_HARDWARE);
        }

        private void ReleaseResources()
        {
        }
    }

    public partial class CAVSyncTranscoder
    {
        /// <summary>
        /// Disposes the renderers the transcoder owns; no native timeline or engine exists here.
        /// </summary>
        private void Cleanup()
        {
            foreach (CRenderer pRenderer in m_lstRenderers)
            {
                pRenderer?.Dispose();
            }

            m_lstRenderers.Clear();
        }
    }

    public partial class CMediaDetector
    {
        /// <summary>
        /// Opens the file(s) with the native media info detector, which is not available here.
        /// </summary>
        public unsafe CMediaDetector(string f_strFilename, string f_strSecondFilename, ProgressSettings f_pProgressSettings)
        {
            fixed (char* wszFilename = f_strFilename)
            fixed (char* wszSecondFilename = f_strSecondFilename)
            {
                CMediaInfoDetector* pDetector;
                Module1.TraceThrowExceptionFailure(Module1.CreateMediaInfoDetector(wszFilename, wszSecondFilename, f_pProgressSettings, &pDetector));
                m_pNativeMediaDet = pDetector;
            }
        }

        public MediaInfo GetMediaInfo()
        {
            Module1.TraceThrowExceptionFailure(Module1.VFW_E_NO_CAPTURE_HARDWARE);
            return null;
        }

        private void ReleaseResources()
        {
        }
    }

    public partial class FrameGrabber
    {
        private void FreeResources()
        {
        }
    }

    public partial class DESFrameGrabber
    {
        private void DisposeBitmapData()
        {
        }
    }

    public partial class DisplayMode
    {
        /// <summary>
        /// Restores the display resolution; it is never changed here.
        /// </summary>
        public void Revert()
        {
        }
    }

    public unsafe partial class CGraphWrapperImpl
    {
        public override int Initialize(ProgressSettings f_pProgressSettings, int f_fRunGraphUnclocked, IGraphBuilder** f_ppGraph)
        {
            *f_ppGraph = null;
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        public override int Initialize(IGraphBuilder* f_pGraph, ProgressSettings f_pProgressSettings, int f_fRunGraphUnclocked)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        public override int Run(CProgressTracker* f_pAudioProgressTracker, CProgressTracker* f_pVideoProgressTracker)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        private void CSafeDeleter()
        {
        }
    }
}

// Stand-in for the native halves of 018's renderers (CRenderer and its MP4, MP3, WMV, WAV, AVI, HLS, histogram,
// null, video-preview and deferred sinks), which connect DirectShow encoder and writer filters in C++/CLI. Renderers
// are not rebuilt here: they keep their settings, and Render reports VFW_E_NO_CAPTURE_HARDWARE (capture is not
// available here), so nothing is encoded or written.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talmevel.Media
{
    public abstract partial class CRenderer
    {
        /// <summary>
        /// Nothing is acquired in this stub, so there is nothing to release.
        /// </summary>
        private void ReleaseResources()
        {
        }
    }

    public partial class CMP4Renderer
    {
        public CMP4Renderer(
            string f_strFilenameBase,
            long f_rtGOPDuration,
            MP4SinkType f_sinkType,
            MP4VideoEncodeMode f_videoEncodeMode,
            H264EncoderConfigurationSettings f_encodeQualityHigherBitrateLevel,
            H264EncoderConfigurationSettings f_encodeQualityLowerBitrateLevel,
            int f_iMaxQuantizer,
            int f_iMaxOutputWidth,
            int f_iMaxOutputHeight,
            double f_dInputFramerate,
            double? f_dOutputFramerate,
            List<EncodeQualityLevel> f_lstAudioQualityLevels,
            List<VideoQualityLevel> f_lstVideoQualityLevels,
            bool f_fEnableAudio,
            bool f_fUseNonBlockingBuffer,
            bool f_fUseDMOResizer,
            bool f_fEnableSampleTracking,
            bool f_fUseNewAvcLookahead,
            bool f_fForceResolutionSanitization)
        {
            m_strName = f_strFilenameBase;
            m_rtGOPDuration = f_rtGOPDuration;
            m_sinkType = f_sinkType;
            m_videoEncodeMode = f_videoEncodeMode;
            m_encodeQualityHigherBitrateLevel = f_encodeQualityHigherBitrateLevel;
            m_encodeQualityLowerBitrateLevel = f_encodeQualityLowerBitrateLevel;
            m_iMaxQuantizer = f_iMaxQuantizer;
            m_iMaxOutputWidth = f_iMaxOutputWidth;
            m_iMaxOutputHeight = f_iMaxOutputHeight;
            m_dInputFramerate = f_dInputFramerate;
            m_dOutputFramerate = f_dOutputFramerate;
            m_lstAudioQualityLevels = f_lstAudioQualityLevels;
            m_lstVideoQualityLevels = f_lstVideoQualityLevels;
            m_fUseNonBlockingBuffer = f_fUseNonBlockingBuffer ? 1 : 0;
            m_fUseDMOResizer = f_fUseDMOResizer ? 1 : 0;
            m_fEnableSampleTracking = f_fEnableSampleTracking;
            m_fUseNewAvcLookahead = f_fUseNewAvcLookahead ? 1 : 0;
            m_fForceResolutionSanitization = f_fForceResolutionSanitization ? 1 : 0;
            // The sink filters name their output files when they are created in Render; none is created here.
            m_dictFilenames = new Dictionary<EncodeQualityLevel, string>();
        }

        /// <summary>
        /// Hands each segment of the given broadcast rendition (-1: every rendition) to the managed callback.
        /// </summary>
        public void EnableBroadcast(IHLSSinkCallbackManaged f_pCallback, int f_iBroadcastVideoQualityLevelIndex, TimeSpan f_tsSegmentDuration)
        {
            m_pCallbackManaged = f_pCallback;
            m_iBroadcastVideoQualityLevelIndex = f_iBroadcastVideoQualityLevelIndex;
            m_rtHLSSegmentDuration = f_tsSegmentDuration.Ticks;
        }

        /// <summary>
        /// Every file the renderer writes.
        /// </summary>
        public List<string> GetOutputFiles()
        {
            // Always empty in this stub, because the constructor leaves the map empty and Render
            // never fills it.
            return m_dictFilenames.Values.ToList();
        }

        public override unsafe int Render(IUnknown* f_pSource)
        {
            // The native renderer connects encoder and writer filters here; this stub builds no
            // graph and always returns this code, so nothing is ever encoded or written.
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        private void ReleaseResources()
        {
        }
    }

    public partial class CHistogramRenderer
    {
        private int Initialize(string f_strFilename, VUCallbackDelegate f_pVUDelegate)
        {
            m_strName = f_strFilename;
            m_pCallbackDelegate = f_pVUDelegate;
            return 0;
        }

        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }
    }

    public partial class CAVIRenderer
    {
        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }
    }

    public partial class CMP3Renderer
    {
        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }
    }

    public partial class CWAVRenderer
    {
        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }
    }

    public partial class CWMVRenderer
    {
        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        private void CWMVRenderer_ReleaseAllocatedResources()
        {
        }
    }

    public partial class CHLSRenderer
    {
        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        private void ReleaseResources()
        {
        }
    }

    public partial class CNullRenderer
    {
        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }
    }

    public partial class CVideoRenderer
    {
        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        private void ReleaseResources()
        {
        }
    }

    public partial class CDeferredRenderer
    {
        public override unsafe int Render(IUnknown* f_pSource)
        {
            return Module1.VFW_E_NO_CAPTURE_HARDWARE;
        }

        private void ReleaseResources()
        {
        }
    }
}

/*
 * MP4 renderer configured per quality level, with lists of video and audio quality levels and a
 * map from encode quality level to output file name. It also holds shared MP4, local view and HLS
 * sink filters, H.264 encoder settings, GOP and HLS segment durations, and maximum output
 * dimensions. Disposal releases native resources before the CRenderer disposal.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Talmevel.Media.Common.Encoding;
using Talmevel.Shared.Logging;

namespace Talmevel.Media
{
    public partial class CMP4Renderer : CRenderer
    {
        /// <summary>
        /// Returns the field itself rather than a copy, so any change a caller makes to the
        /// dictionary also changes the renderer's map.
        /// </summary>
        public Dictionary<EncodeQualityLevel, string> GetOutputFilesByQualityLevel()
        {
            return m_dictFilenames;
        }
        List<VideoQualityLevel> m_lstVideoQualityLevels;
        List<EncodeQualityLevel> m_lstAudioQualityLevels;
        Dictionary<EncodeQualityLevel, string> m_dictFilenames;

        /// <summary>
        /// Nullable, so a missing frame rate is kept apart from a real value.
        /// </summary>
        double? m_dOutputFramerate;
        double? m_dInputFramerate;

        unsafe IBaseFilter* m_pSharedMp4Sink;
        string m_strSharedSinkFilename;
        MP4SinkType m_sinkType;
        UInt32 m_dwRenderedInputs;
        /// <summary>
        /// Option flags kept as ints, where nonzero means on.
        /// </summary>
        int m_fUseNonBlockingBuffer;
        int m_fUseDMOResizer;
        int m_fUseNewAvcLookahead;
        int m_fForceResolutionSanitization;
        long m_rtGOPDuration;
        unsafe IBaseFilter* m_pLocalviewSink;
        MP4VideoEncodeMode m_videoEncodeMode;
        Int32 m_iMaxQuantizer;
        bool m_fInsertMediaTypeConverter;
        bool m_fEnableSampleTracking;
        H264EncoderConfigurationSettings m_encodeQualityHigherBitrateLevel;
        H264EncoderConfigurationSettings m_encodeQualityLowerBitrateLevel;

        unsafe IBaseFilter* m_pHLSSink;
        Int32 m_iBroadcastVideoQualityLevelIndex;
        long m_rtHLSSegmentDuration;
        unsafe IHLSSinkCallbackSink* m_pCallbackForwarder;
        IHLSSinkCallbackManaged m_pCallbackManaged;

        int m_iMaxOutputWidth;
        /// <summary>
        /// Read-only. It exposes the stored maximum output width with no setter.
        /// </summary>
        public int MaxOutputWidth
        {
            get { return m_iMaxOutputWidth; }
        }

        int m_iMaxOutputHeight;
        public int MaxOutputHeight
        {
            get { return m_iMaxOutputHeight; }
        }

        /// <summary>
        /// Pointer to an array of native filter pointers.
        /// </summary>
        unsafe IBaseFilter** m_ppRenderSampleTrackers;
        private bool m_fInterlacingPossible;

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool f_fDisposing)
        {
            if (f_fDisposing)
            {
                // The finally block makes the CRenderer disposal run even when ReleaseResources
                // throws.
                try
                {
                    ReleaseResources();
                }
                finally { base.Dispose(true); }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}

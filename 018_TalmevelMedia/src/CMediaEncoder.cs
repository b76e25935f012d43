/*
 * Encoder target holding native DirectShow editing timeline objects, a render engine, a timeline
 * source collection, a sample sanitizer, a scratch directory, progress trackers and option flags.
 * Renderers come through CRendererTargetBase, whose disposal runs after this class releases its
 * own resources.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Talmevel.Media.Common.Encoding;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;

namespace Talmevel.Media
{
	public partial class CMediaEncoder : CRendererTargetBase
	{
		protected unsafe IAMTimeline* Timeline;
		protected unsafe IAMTimelineGroup* m_pTLVideoGroup;
		protected unsafe IAMTimelineObj* m_pTrackObjPrimaryVideo;
		protected unsafe IAMTimelineObj* m_pTrackObjPrimaryVideoFrontFade;
		protected unsafe IAMTimelineObj* m_pTrackObjPrimaryAudio;
		protected unsafe IRenderEngine* m_pRenderEngine;
		protected unsafe CTimelineSrcCollection* m_pTimelineSrcCollection;
		protected unsafe ISampleTimeSanitizationWorker* m_pSampleSanitizer;
		unsafe char * m_wszScratchDir;
		unsafe CProgressTracker* m_pAudioProgressTracker;
		unsafe CProgressTracker* m_pVideoProgressTracker;

		/// <summary>
		/// Option flags stored as ints, where 0 means off and any other value means on.
		/// </summary>
		int m_bPodcastTypeSpecified;

		int m_fRemux;
		int m_fEnforceMediaType;
		int m_fEnforceInitialSampleTimestamp;
		int m_fNormalizeSamples;
		int m_fUseFallbackMP4DecoderAndDemuxer;
		VideoPodcastSettings m_oVideoPodcastSettings;

		Talmevel.Shared.Media.ProgressSettings m_pProgressSettings;

		public void EncodeMediaFilesDefault(
			MediaFile f_pAudioFile,
			MediaFile f_pVideoFile)
		{
			// Convenience entry point. Callers needing any other values for the last four
			// arguments call EncodeMediaFiles directly.
			EncodeMediaFiles(f_pAudioFile, f_pVideoFile, 0.0, false, false, false);
		}

		public void SetUseFallbackMP4DecoderAndDemuxer(
			[MarshalAs( UnmanagedType.U1 )]
			bool f_fUseFallbackFirst)
		{
			// Converts the bool to 1 or 0 so it matches the other int option flags.
			m_fUseFallbackMP4DecoderAndDemuxer = f_fUseFallbackFirst ? 1 : 0;
		}

		[HandleProcessCorruptedStateExceptions]
		unsafe protected override void Dispose(bool f_fDisposing)
		{
			if (f_fDisposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					// Runs even if ReleaseResources throws, so each added renderer still gets
					// disposed by CRendererTargetBase.
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}

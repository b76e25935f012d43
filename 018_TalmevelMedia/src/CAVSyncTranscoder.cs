/*
 * Coordinates an audio and a video MediaFile with a list of renderers and several native pointers:
 * timeline group, render engine, audio and video progress trackers, and a sample time sanitizer.
 * The constructor nulls every pointer, creates an empty renderer list and enables unclocked
 * running. Only the disposing path does cleanup, by calling Cleanup.
 */
using Talmevel.Media.Common.Encoding;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using System;
using System.Collections.Generic;

namespace Talmevel.Media
{
    public partial class CAVSyncTranscoder : IDisposable
    {
        MediaFile m_pVideoFile;
        MediaFile m_pAudioFile;
        /// <summary>
        /// Stored as an int where nonzero means true, and exposed as a bool through
        /// RunGraphUnclocked.
        /// </summary>
        int m_fRunUnclocked;
        readonly List<CRenderer> m_lstRenderers;
        unsafe IAMTimelineGroup* m_pTLVideoGroup;
		unsafe IRenderEngine* m_pRenderEngine;
		unsafe CProgressTracker* m_pAudioProgressTracker;
		unsafe CProgressTracker* m_pVideoProgressTracker;
		unsafe ISampleTimeSanitizationWorker* m_pSanitizer;

		Talmevel.Shared.Media.ProgressSettings m_pProgressSettings;


		public unsafe CAVSyncTranscoder()
        {
            m_pVideoFile = null;
            m_pAudioFile = null;
            m_lstRenderers = new List<CRenderer>();
            m_pTLVideoGroup = null;
            m_pRenderEngine = null;
            m_pAudioProgressTracker = null;
            m_pVideoProgressTracker = null;
            m_pSanitizer = null;
            // Starts at 1, so RunGraphUnclocked reads true until a caller sets it to false.
            m_fRunUnclocked = 1;
        }

        /// <summary>
        /// Read-only. Returns null until the file is assigned, because the constructor sets it to
        /// null.
        /// </summary>
        public MediaFile AudioFile
        {
            get { return m_pAudioFile; }
        }

        public MediaFile VideoFile
        {
            get { return m_pVideoFile; }
        }

        public bool RunGraphUnclocked
        {
            get { return m_fRunUnclocked != 0; }
            set { m_fRunUnclocked = value ? 1 : 0; }
        }

        public Talmevel.Shared.Media.ProgressSettings ProgressSettings
        {
            get { return m_pProgressSettings; } set { m_pProgressSettings = value; }
        }

        /// <summary>
        /// With false nothing happens, so native pointers are only released through a Dispose(true)
        /// call that reaches Cleanup.
        /// </summary>
        protected virtual void Dispose(bool f_fDisposing)
        {
            if (f_fDisposing)
            {
                Cleanup();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Deferred renderer that keeps an audio bitrate, per-stream video bitrates, pixel limits and the
 * list of output files, and passes disposal on to its base class.
 */
using System.Collections.Generic;

namespace Talmevel.Media
{
    // CSSFRenderer
    public class CSSFRenderer : CDeferredRenderer
    {
        /// <summary>
        /// -1 means no audio bitrate has been set yet.
        /// </summary>
        private int m_lAudioBPS = -1;
        /// <summary>
        /// Read alongside m_lstMaxPixels, one entry per video bitrate.
        /// </summary>
        private List<int> m_lstVideoBPS = null;
        private List<int> m_lstMaxPixels = null;
        private List<string> m_lstOutputFiles = null;

        private unsafe void SSF_HandleMediaIOOutcome()
        {
        }

        public List<string> GetOutputFiles()
        {
            // Gives the caller the live list, or null before it is assigned.
            return m_lstOutputFiles;
        }

        protected override void Dispose(bool fIsDisposing)
        {
            if (fIsDisposing)
            {
                try
                {
                }
                finally
                {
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

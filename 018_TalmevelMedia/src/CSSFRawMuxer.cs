/*
 * Deferred renderer that exposes the list of files it writes and passes disposal on to the base
 * class.
 */
using System.Collections.Generic;

namespace Talmevel.Media
{
    // CSSFRawMuxer
    public class CSSFRawMuxer : CDeferredRenderer
    {
        private List<string> m_lstOutputFiles = null;

        private unsafe void SSF_HandleMediaIOOutcome()
        {
        }

        public List<string> GetOutputFiles()
        {
            // Returns the field itself, not a copy, so callers see null until the list is assigned
            // and share any later changes.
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
                    // Inside finally, so base disposal runs even if cleanup in the try throws.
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

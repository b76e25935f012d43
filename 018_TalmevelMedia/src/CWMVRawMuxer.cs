/*
 * Deferred renderer that owns two unmanaged stream descriptions, one audio and one video. On
 * explicit disposal it frees both through the module's delete helper before base disposal runs.
 * Each pointer is nulled once freed.
 */
namespace Talmevel.Media
{
    // CWMVRawMuxer
    public class CWMVRawMuxer : CDeferredRenderer
    {
        private int m_fUseMicrosoftMuxer = 0;

        private unsafe FilterCommon.StreamDescription* m_pAudioStreamDesc = null;
        private unsafe FilterCommon.StreamDescription* m_pVideoStreamDesc = null;

        /// <summary>
        /// Each pointer is copied to a local, freed only if non-null, then the field is cleared, so
        /// a repeat call frees nothing twice.
        /// </summary>
        private unsafe void FreeStreamDescriptions()
        {
            FilterCommon.StreamDescription* pAudioStreamDesc = this.m_pAudioStreamDesc;
            if (pAudioStreamDesc != null)
            {
               MediaTalmevelMediaModule.delete(pAudioStreamDesc);
               m_pAudioStreamDesc = null;
            }
            FilterCommon.StreamDescription* pVideoStreamDesc = this.m_pVideoStreamDesc;
            if (pVideoStreamDesc != null)
            {
               MediaTalmevelMediaModule.delete(pVideoStreamDesc);
               m_pVideoStreamDesc = null;
            }
        }

        protected override void Dispose(bool fIsDisposing)
        {
            if (fIsDisposing)
            {
                try
                {
                    // release any stream descriptions
                    FreeStreamDescriptions();
                }
                finally
                {
                    // In finally so the base class is disposed even if freeing a description
                    // throws.
                    base.Dispose(true);
                }
            }
            else
            {
                // The finalizer path only calls the base class and does not free the stream
                // descriptions.
                base.Dispose(false);
            }
        }
    }
}

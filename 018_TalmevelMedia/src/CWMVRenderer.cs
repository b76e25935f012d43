/*
 * Partial renderer holding a profile pointer, a muxer choice flag and bitrate and pixel limits.
 * Explicit disposal releases its allocated resources through a helper, then disposes the base
 * class.
 */
namespace Talmevel.Media
{
    // CWMVRenderer
    public partial class CWMVRenderer : CRenderer
    {
        private unsafe IWMProfile* m_pProfile;
        /// <summary>
        /// Int flag where 0, the default, means off.
        /// </summary>
        private int m_fUseMicrosoftMuxer = 0;
        private int m_dwTargetBitrate = 0;
        private int m_dwMaxPixelCount = 0; // restrict the maximum number of pixels in an output file

        protected override void Dispose(bool fIsDisposing)
        {
            if (fIsDisposing)
            {
                try
                {
                    CWMVRenderer_ReleaseAllocatedResources();
                }
                finally
                {
                    // Runs even if releasing resources throws.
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

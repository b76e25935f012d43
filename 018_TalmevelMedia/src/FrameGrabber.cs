/*
 * Holds a media detector pointer, a file name, the video stream duration and a stream media type
 * pointer. Both disposal routes funnel into FreeResources.
 */
using System;
using System.Runtime.InteropServices;

namespace Talmevel.Media
{
    public partial class FrameGrabber : IDisposable
    {
        unsafe private IMediaDet* m_pMediaDet = null;
        private int   m_fIsDisposed = 0;
        private string m_szFilename = null;

        private double m_dVideoStreamDuration = 0.0;
        unsafe private _AMMediaType* m_pStreamMediaType = null;

        /// <summary>
        /// Does the same work as the disposing branch of Dispose(bool).
        /// </summary>
        private void DisposeManaged()
        {
            // Cleared whether or not resources are freed next.
            m_szFilename = null;
            if (0 == m_fIsDisposed)
            {
                this.FreeResources();
            }
        }

        #region IDispoable Members

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running after cleanup has already happened here.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The bool is marshalled as a single byte.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool fIsDisposing)
        {
            if (fIsDisposing)
            {
                m_szFilename = null;
                // FreeResources runs only while the flag is 0; the finalizer branch below calls it
                // without this check.
                if (0 == m_fIsDisposed)
                {
                    // Clean up actions
                    this.FreeResources();
                }
            }
            else
            {
                // Finalizer actions
                this.FreeResources();
            }
        }

        #endregion

    }
}

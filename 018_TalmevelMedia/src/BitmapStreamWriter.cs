/*
 * Stores the width, height and frame duration passed to the constructor. Disposal follows the
 * standard IDisposable pattern but releases nothing, because Dispose(bool) is empty.
 */
using System;
using System.Drawing.Imaging;
using Talmevel.Shared.Logging;
using Talmevel.Shared.Media;

namespace Talmevel.Media
{
    public class BitmapStreamWriter : IDisposable
    {
        UInt32 m_dwWidth;
        UInt32 m_dwHeight;
        Int64 m_rtFrameDuration;

        public BitmapStreamWriter(UInt32 f_dwWidth, UInt32 f_dwHeight, Int64 f_rtFrameDuration)
        {
            m_dwWidth = f_dwWidth;
            m_dwHeight = f_dwHeight;
            m_rtFrameDuration = f_rtFrameDuration;
        }

        #region IDisposable Members

        /// <summary>
        /// Empty hook, called with true from Dispose, which derived classes can override to release
        /// their own resources.
        /// </summary>
        protected virtual void Dispose(bool f_fDisposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

/*
 * Bridges native HLS sink callbacks to a managed IHLSSinkCallbackManaged. Start, DeliverSegment
 * and Stop each forward to the managed callback when one is set and return E_UNEXPECTED when it is
 * null. The wrapper also owns a native interop helper pointer, exposed through GetHelper and freed
 * through Module1.DeleteInteropHelper from either Dispose or the finalizer.
 */
using System;

namespace Talmevel.Media
{
    public class HLSSinkNativeManagedInteropHelperWrapper : IDisposable
    {
        /// <summary>
        /// Standard COM E_UNEXPECTED code. The unchecked cast is needed because 0x8000FFFF is
        /// larger than int.MaxValue and becomes negative as an int.
        /// </summary>
        private const int E_UNEXPECTED = unchecked((int)0x8000FFFF);

        IHLSSinkCallbackManaged m_pCallback;
        unsafe HLSSinkNativeManagedInteropHelper* m_pNativeManagedInteropHelper;

        private unsafe void DeallocateNativeInteropHelper()
        {
            // The null check and the reset that follows make a second release do nothing, which
            // matters because both Dispose and the finalizer can reach this code.
            if(m_pNativeManagedInteropHelper != null)
            {
                Module1.DeleteInteropHelper(m_pNativeManagedInteropHelper, 1u);
                m_pNativeManagedInteropHelper = null;
            }
        }

        private unsafe void ReleaseNativeHelper()
        {
            DeallocateNativeInteropHelper();
        }

        /// <summary>
        /// Returns the raw pointer without transferring ownership. After disposal it returns null.
        /// </summary>
        public unsafe HLSSinkNativeManagedInteropHelper* GetHelper()
        {
            return m_pNativeManagedInteropHelper;
        }

        private int Start(int f_iHlsStreamId, int f_iVideoBitrate, int f_iVideoWidth, int f_iVideoHeight, byte f_bH264Profile, byte f_bH264Level, int f_iAudioBitrate)
        {
            // The managed callback's return value is passed back unchanged, so its status code
            // reaches the native caller as is.
            if(m_pCallback != null)
            {
                return m_pCallback.Start(f_iHlsStreamId, f_iVideoBitrate, f_iVideoWidth, f_iVideoHeight, f_bH264Profile, f_bH264Level, f_iAudioBitrate);
            }
            else
            {
                return E_UNEXPECTED;
            }
        }

        private unsafe int DeliverSegment(int f_iHlsStreamId, long f_rtStart, long f_rtDuration, byte* f_pbRawSamplesBlock, int f_cbBlock)
        {
            if(m_pCallback != null)
            {
                // Only the address is wrapped, with no bytes copied. The block size travels
                // separately as f_cbBlock.
                IntPtr rawSamplesBlock = new IntPtr(f_pbRawSamplesBlock);
                return m_pCallback.DeliverSegment(f_iHlsStreamId, f_rtStart, f_rtDuration, rawSamplesBlock, f_cbBlock);
            }
            else
            {
                return E_UNEXPECTED;
            }
        }

        private int Stop(int f_iHlsStreamId)
        {
            if(m_pCallback != null)
            {
                return m_pCallback.Stop(f_iHlsStreamId);
            }
            else
            {
                return E_UNEXPECTED;
            }
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool f_bDisposing)
        {
            ReleaseNativeHelper();
        }

        /// <summary>
        /// Frees the native helper if Dispose was never called, because Dispose suppresses this
        /// finalizer.
        /// </summary>
        ~HLSSinkNativeManagedInteropHelperWrapper()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Holds the unmanaged state of a graph wrapper (raw pointers to two progress trackers and a graph
 * builder, along with settings and scalar fields) and releases it through the standard dispose
 * pattern. Dispose() calls Dispose(true), which hands cleanup to CSafeDeleter, and then suppresses
 * finalization. Two fixed-size structs copy, release or destroy their contents only through
 * external helper routines.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Talmevel.Media
{
    public unsafe partial class CGraphWrapperImpl : CGraphWrapper, System.IDisposable
    {
        #region Private Members
        private unsafe CProgressTracker* m_pAudioProgressTracker;

        private unsafe CProgressTracker* m_pVideoProgressTracker;

        private unsafe IGraphBuilder* m_pGraph;

        private Talmevel.Shared.Media.ProgressSettings m_pProgressSettings;

        private int m_hrThreadResult;

        private ulong m_ullHeartbeatMs;

        private int m_fRunGraphUnclocked;

        private uint m_dwRegister;
        #endregion Private Members

        #region ControlledType Destructors
        /// <summary>
        /// Releases the unmanaged resources used by the CGraphWrapperImpl when disposing.
        /// </summary>
        /// <param name="disposing">
        /// If disposing equals true, this method releases the native resources.
        /// </param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // CSafeDeleter runs only on the disposing path, so a call with false leaves the native
            // members untouched.
            if (disposing)
            {
                this.CSafeDeleter();
            }
        }

        /// <summary>
        /// Releases all resources used by the CGraphWrapperImpl.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization after cleanup stops the runtime from finalizing an object
            // whose resources are already released.
            System.GC.SuppressFinalize(this);
        }
        #endregion ControlledType Destructors
    }
}

/// <summary>
/// Size = 8 matches the single long field, so pointers to this struct step by exactly one handle.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public unsafe struct NativeHandle
{
    private long handle;

    [SpecialName]
    public static void CopyFrom(NativeHandle* target, NativeHandle* source)
    {
        // Copying goes through a helper rather than assigning the field.
        Module1.axnq(target, source);
    }

    [SpecialName]
    public static void Release(NativeHandle* target)
    {
        Module1.axnp(target);
    }
}

namespace std
{
    /// <summary>
    /// Only an 8-byte field is declared, but Size = 16 makes each instance occupy 16 bytes.
    /// </summary>
    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct exception_ptr
    {
        private long _Data1;

        [SpecialName]
        public unsafe static void CopyFrom(exception_ptr* target, exception_ptr* source)
        {
            Module1.__ExceptionPtrCopy(target, source);
        }

        [SpecialName]
        public unsafe static void Destroy(exception_ptr* target)
        {
            Module1.__ExceptionPtrDestroy(target);
        }
    }
}

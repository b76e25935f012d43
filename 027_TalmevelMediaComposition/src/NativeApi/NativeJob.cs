/*
 * Exposes the native media job API: three start calls each create a job and hand back a 64-bit
 * handle, and the other calls take that handle to poll state, send notifications, wait, stop, read
 * text or dispose it. Each public method picks a Windows or non-Windows import of the same entry
 * point by PlatformUtil.IsWindows and returns the native result unchanged, so callers must check
 * the PanErr themselves. Error text, messages and output are read in two steps: a Length call
 * reports a byte count, then the matching getter copies bytes into a caller-supplied array of that
 * size. The static constructor sets up native logging before any of these members is first used.
 */
using Talmevel.Common;
using Talmevel.Media.Composition.NativeJob;
using Talmevel.Media.Error;
using Talmevel.Media.Logging;
using Talmevel.Platform;
using System;
using System.Runtime.InteropServices;

namespace Talmevel.Media.Composition.NativeApi
{
    /// <summary>
    /// Provides interface into the native media composition integration
    /// </summary>
    public class NativeJob
    {
        /// <summary>
        /// The runtime runs this before the first access to any static member, so the native logger
        /// is initialized before any job call crosses into native code.
        /// </summary>
        static NativeJob()
        {
            NativeLoggerWrapper.InitializeInstance();
        }

        #region DLL Imports
        /// <summary>
        /// Each entry point is declared twice: the "W" form names the library with ".dll" and the
        /// "L" form without it, and the forwarding methods below choose between them.
        /// </summary>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobCheckState")]
        private static extern PanErr CheckStateW([MarshalAs(UnmanagedType.I4)] out JobState state, out Int64 position, out Int64 duration, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobCheckState")]
        private static extern PanErr CheckStateL([MarshalAs(UnmanagedType.I4)] out JobState state, out Int64 position, out Int64 duration, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobDispose")]
        private static extern PanErr DisposeW(UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobDispose")]
        private static extern PanErr DisposeL(UInt64 jobHandle);

        /// <summary>
        /// DisposeAll returns a plain int rather than a PanErr.
        /// </summary>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobDisposeAll")]
        private static extern int DisposeAllW();

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobDisposeAll")]
        private static extern int DisposeAllL();

        /// <summary>
        /// The byte array is marked [Out] so bytes the native side writes into it reach the caller;
        /// its length travels separately as sizeofBytes.
        /// </summary>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetError")]
        private static extern PanErr GetErrorW([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetError")]
        private static extern PanErr GetErrorL([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetErrorLength")]
        private static extern PanErr GetErrorLengthW(out Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetErrorLength")]
        private static extern PanErr GetErrorLengthL(out Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetNextMessage")]
        private static extern PanErr GetNextMessageW([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetNextMessage")]
        private static extern PanErr GetNextMessageL([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetNextMessageLength")]
        private static extern PanErr GetNextMessageLengthW(out Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetNextMessageLength")]
        private static extern PanErr GetNextMessageLengthL(out Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetOutput")]
        private static extern PanErr GetOutputW([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetOutput")]
        private static extern PanErr GetOutputL([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetOutputLength")]
        private static extern PanErr GetOutputLengthW(out Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobGetOutputLength")]
        private static extern PanErr GetOutputLengthL(out Int64 sizeofBytes, UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobNotify")]
        private static extern PanErr NotifyW(UInt64 jobHandle, [In, MarshalAs(UnmanagedType.LPStr)] String notification);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobNotify")]
        private static extern PanErr NotifyL(UInt64 jobHandle, [In, MarshalAs(UnmanagedType.LPStr)] String notification);

        /// <summary>
        /// The start entry points write the new job's handle through the out parameter, and that
        /// value is what every other call in this class expects as jobHandle.
        /// </summary>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobStartComposition")]
        private static extern PanErr StartCompositionW(out UInt64 jobHandle,[In, MarshalAs(UnmanagedType.LPStr)] String xmlString);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobStartComposition")]
        private static extern PanErr StartCompositionL(out UInt64 jobHandle, [In, MarshalAs(UnmanagedType.LPStr)] String xmlString);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobStartHlsRemux")]
        private static extern PanErr StartHlsRemuxW(out UInt64 jobHandle, [In, MarshalAs(UnmanagedType.LPStr)] String jsonString);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobStartHlsRemux")]
        private static extern PanErr StartHlsRemuxL(out UInt64 jobHandle, [In, MarshalAs(UnmanagedType.LPStr)] String jsonString);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobStartWebRtcSession")]
        private static extern PanErr StartWebRtcSessionW(out UInt64 jobHandle, [In, MarshalAs(UnmanagedType.LPStr)] String jsonString);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobStartWebRtcSession")]
        private static extern PanErr StartWebRtcSessionL(out UInt64 jobHandle, [In, MarshalAs(UnmanagedType.LPStr)] String jsonString);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobStop")]
        private static extern PanErr StopW(UInt64 jobHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobStop")]
        private static extern PanErr StopL(UInt64 jobHandle);

        /// <summary>
        /// maxSeconds is an unsigned 32-bit count passed straight through.
        /// </summary>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobWait")]
        private static extern PanErr WaitW(UInt64 jobHandle, UInt32 maxSeconds);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "JobWait")]
        private static extern PanErr WaitL(UInt64 jobHandle, UInt32 maxSeconds);

        #endregion

        #region PATForwardingFunctions
        /// <summary>
        /// JobState is marshaled as a 4-byte integer, so its underlying values have to line up with
        /// the native side's; position and duration come back as signed 64-bit values.
        /// </summary>
        public static PanErr CheckState(out JobState state, out Int64 position, out Int64 duration, UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return CheckStateW(out state, out position, out duration, jobHandle);
            }
            else
            {
                return CheckStateL(out state, out position, out duration, jobHandle);
            }
        }

        /// <summary>
        /// Forwards a single handle to JobDispose; a failure is reported through the returned
        /// status, not thrown.
        /// </summary>
        public static PanErr Dispose(UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return DisposeW(jobHandle);
            }
            else
            {
                return DisposeL(jobHandle);
            }
        }

        /// <summary>
        /// Unlike Dispose it takes no handle, and its int result is returned without conversion.
        /// </summary>
        public static int DisposeAll()
        {
            if (PlatformUtil.IsWindows)
            {
                return DisposeAllW();
            }
            else
            {
                return DisposeAllL();
            }
        }

        /// <summary>
        /// sizeofBytes is not derived from bytes.Length, so callers should pass a value no larger
        /// than the array, normally the count from GetErrorLength for the same handle.
        /// </summary>
        public static PanErr GetError([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return GetErrorW(bytes, sizeofBytes, jobHandle);
            }
            else
            {
                return GetErrorL(bytes, sizeofBytes, jobHandle);
            }
        }

        /// <summary>
        /// Reports through sizeofBytes the byte count to allocate before calling GetError for the
        /// same handle.
        /// </summary>
        public static PanErr GetErrorLength(out Int64 sizeofBytes, UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return GetErrorLengthW(out sizeofBytes, jobHandle);
            }
            else
            {
                return GetErrorLengthL(out sizeofBytes, jobHandle);
            }
        }

        /// <summary>
        /// Pairs with GetNextMessageLength the way GetError pairs with GetErrorLength: the length
        /// call sizes the array, then this call fills it, and the size argument must not exceed the
        /// array.
        /// </summary>
        public static PanErr GetNextMessage([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return GetNextMessageW(bytes, sizeofBytes, jobHandle);
            }
            else
            {
                return GetNextMessageL(bytes, sizeofBytes, jobHandle);
            }
        }

        /// <summary>
        /// Fills sizeofBytes for the given handle; that count and an array of that size go to
        /// GetNextMessage.
        /// </summary>
        public static PanErr GetNextMessageLength(out Int64 sizeofBytes, UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return GetNextMessageLengthW(out sizeofBytes, jobHandle);
            }
            else
            {
                return GetNextMessageLengthL(out sizeofBytes, jobHandle);
            }
        }

        /// <summary>
        /// Follows the same two-step contract, with GetOutputLength supplying the size.
        /// </summary>
        public static PanErr GetOutput([Out] Byte[] bytes, Int64 sizeofBytes, UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return GetOutputW(bytes, sizeofBytes, jobHandle);
            }
            else
            {
                return GetOutputL(bytes, sizeofBytes, jobHandle);
            }
        }

        public static PanErr GetOutputLength(out Int64 sizeofBytes, UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return GetOutputLengthW(out sizeofBytes, jobHandle);
            }
            else
            {
                return GetOutputLengthL(out sizeofBytes, jobHandle);
            }
        }

        /// <summary>
        /// The notification is passed as LPStr, a null-terminated narrow string, together with the
        /// handle of the job that receives it.
        /// </summary>
        public static PanErr Notify(UInt64 jobHandle, String notification)
        {
            if (PlatformUtil.IsWindows)
            {
                return NotifyW(jobHandle, notification);
            }
            else
            {
                return NotifyL(jobHandle, notification);
            }
        }

        /// <summary>
        /// On success jobHandle holds the new job's handle; the whole composition description goes
        /// across as the single string xmlString.
        /// </summary>
        public static PanErr StartComposition(out UInt64 jobHandle, String xmlString)
        {
            if (PlatformUtil.IsWindows)
            {
                return StartCompositionW(out jobHandle, xmlString);
            }
            else
            {
                return StartCompositionL(out jobHandle, xmlString);
            }
        }

        /// <summary>
        /// Same pattern as StartComposition, with the job described by jsonString.
        /// </summary>
        public static PanErr StartHlsRemux(out UInt64 jobHandle, String jsonString)
        {
            if (PlatformUtil.IsWindows)
            {
                return StartHlsRemuxW(out jobHandle, jsonString);
            }
            else
            {
                return StartHlsRemuxL(out jobHandle, jsonString);
            }
        }

        /// <summary>
        /// Same pattern again for a WebRtc session job described by jsonString.
        /// </summary>
        public static PanErr StartWebRtcSession(out UInt64 jobHandle, String jsonString)
        {
            if (PlatformUtil.IsWindows)
            {
                return StartWebRtcSessionW(out jobHandle, jsonString);
            }
            else
            {
                return StartWebRtcSessionL(out jobHandle, jsonString);
            }
        }

        /// <summary>
        /// Stop and Dispose are separate entry points; this one takes only the handle and returns
        /// the native status.
        /// </summary>
        public static PanErr Stop(UInt64 jobHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return StopW(jobHandle);
            }
            else
            {
                return StopL(jobHandle);
            }
        }

        /// <summary>
        /// Passes maxSeconds through, and the returned PanErr is how the caller learns the outcome
        /// of the wait.
        /// </summary>
        public static PanErr Wait(UInt64 jobHandle, UInt32 maxSeconds)
        {
            if (PlatformUtil.IsWindows)
            {
                return WaitW(jobHandle, maxSeconds);
            }
            else
            {
                return WaitL(jobHandle, maxSeconds);
            }
        }
        #endregion
    }
}

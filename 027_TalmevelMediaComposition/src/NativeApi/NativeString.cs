/*
 * Copies bytes out of strings held by the native library and releases them, picking the Windows or
 * non-Windows import by PlatformUtil.IsWindows. A string is named by a 64-bit handle obtained
 * elsewhere, such as from NativeDevice's listing call, and GetString fills a caller-sized array
 * from it.
 */
using Talmevel.Platform;
using System;
using System.Runtime.InteropServices;
using Talmevel.Media.Error;

namespace Talmevel.Media.Composition.NativeApi
{
    public class NativeString
    {
        // Gets the bytes from a NativeString object.
        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StringGet")]
        private static extern PanErr GetStringL([Out] Byte[] bytes, UInt64 sizeofBytes, UInt64 stringHandle);

        // Gets the bytes from a NativeString object.
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StringGet")]
        private static extern PanErr GetStringW([Out] Byte[] bytes, UInt64 sizeofBytes, UInt64 stringHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StringRelease")]
        private static extern PanErr ReleaseL(UInt64 stringHandle);

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StringRelease")]
        private static extern PanErr ReleaseW(UInt64 stringHandle);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StringReleaseAll")]
        private static extern UInt64 ReleaseAllL();

        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StringReleaseAll")]
        private static extern UInt64 ReleaseAllW();

        /// <summary>
        /// The size sent to the native side is always bytes.Length, so the count and the array
        /// cannot disagree; a null array throws a NullReferenceException at the Length read, before
        /// any native call.
        /// </summary>
        public static PanErr GetString([Out] Byte[] bytes, UInt64 stringHandle)
        {
            if (PlatformUtil.IsWindows)
            {
                return GetStringW(bytes, (UInt64)bytes.Length, stringHandle);
            }
            else
            {
                return GetStringL(bytes, (UInt64)bytes.Length, stringHandle);
            }
        }

        /// <summary>
        /// Passes one handle to StringRelease and returns the status unchanged.
        /// </summary>
        public static PanErr Release(UInt64 handle)
        {
            if (PlatformUtil.IsWindows)
            {
                return ReleaseW(handle);
            }
            else
            {
                return ReleaseL(handle);
            }
        }

        /// <summary>
        /// Takes no handle and returns the native UInt64 result as is, not a PanErr.
        /// </summary>
        public static UInt64 ReleaseAll()
        {
            if (PlatformUtil.IsWindows)
            {
                return ReleaseAllW();
            }
            else
            {
                return ReleaseAllL();
            }
        }
    }
}

/*
 * Selects at run time between two imports of the same native DeviceList entry point, so callers
 * get one GetDeviceListingLength on Windows and elsewhere. The two imports differ only in the
 * library name, which carries ".dll" on the Windows one.
 */
using Talmevel.Platform;
using System;
using System.Runtime.InteropServices;
using Talmevel.Media.Error;

namespace Talmevel.Media.Composition.NativeApi
{
    /// <summary>
    /// Provides interface into the native device interface
    /// </summary>
    public static class NativeDevice
    {
        #region DLLImports
        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DeviceList")]
        private static extern PanErr GetDeviceListingLengthL(out UInt64 stringHandle, out UInt64 sizeOfBytes, [In, MarshalAs(UnmanagedType.LPStr)] String filterClasses, [In, MarshalAs(UnmanagedType.LPStr)] String filterCaps);

        /// <summary>
        /// LPStr passes each filter as a null-terminated narrow string, and both filters are
        /// forwarded unchanged.
        /// </summary>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "DeviceList")]
        private static extern PanErr GetDeviceListingLengthW(out UInt64 stringHandle, out UInt64 sizeOfBytes, [In, MarshalAs(UnmanagedType.LPStr)] String filterClasses, [In, MarshalAs(UnmanagedType.LPStr)] String filterCaps);
        #endregion

        /// <summary>
        /// Returns the native status unchanged and fills stringHandle and sizeOfBytes from
        /// whichever import ran; NativeApiHelper pairs them with NativeString.GetString.
        /// </summary>
        public static PanErr GetDeviceListingLength(out UInt64 stringHandle, out UInt64 sizeOfBytes, String filterClasses, String filterCaps)
        {
            if (PlatformUtil.IsWindows)
            {
                return GetDeviceListingLengthW(out stringHandle, out sizeOfBytes, filterClasses, filterCaps);
            }
            else
            {
                return GetDeviceListingLengthL(out stringHandle, out sizeOfBytes, filterClasses, filterCaps);
            }
        }
    }
}

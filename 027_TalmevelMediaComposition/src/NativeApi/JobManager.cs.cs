namespace Talmevel.Media.Composition.NativeApi
{
    using Talmevel.Numerics.Uint1;
    using Talmevel.Log.Application;
    using Talmevel.Media.Error;
    using System;
    using System.Runtime.InteropServices;

    public class DeprecatedNativeApi
    {
        static DeprecatedNativeApi()
        {
            // The native logger is set up once, before any native entry point in this class is
            // called.
            NativeLoggerWrapper.InitializeInstance();
        }

        /// <summary>
        /// Local OS closure, eliminates static volatility.
        /// </summary>
        private static readonly Lazy<bool> isWindows = new Lazy<bool>(() => RuntimeInformation.IsOSPlatform(OSPlatform.Windows));

        /// <summary>
        /// This method returns key and size of a discovery manifest stored in memory on the native side owned by the native side.
        /// The key/size should then be used in conjuntion with GetBytes to retrieve the actual byte array.
        /// </summary>
        /// <param name="byteArrayKey">The key which can be used to retrieve the byte array</param>
        /// <param name="byteArraySize">The size of the byte array</param>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Discover")]
        private static extern PanErr DiscoverW(out ulong byteArrayKey, out int byteArraySize, string filename, int secondsAllowed);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "Discover")]
        private static extern PanErr DiscoverL(out ulong byteArrayKey, out int byteArraySize, string filename, int secondsAllowed);

        /// <summary>
        /// Releases the byte array associated with given key at the native side. Should be used to prevent memory leaks.
        /// </summary>
        /// <param name="byteArrayKey">The key used to identify the byte array which is to be cleared from memory</param>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "FreeBytes")]
        private static extern PanErr FreeBytesW(ulong byteArrayKey);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "FreeBytes")]
        private static extern PanErr FreeBytesL(ulong byteArrayKey);

        /// <summary>
        /// This method returns the byte array which to the key retrieved from GetDiscoveryKey
        /// </summary>
        /// <param name="bytes">The byte array to retrieve with the given key/size</param>
        /// <param name="byteArrayKey">The key which can be used to retrieve the byte array</param>
        /// <param name="byteArraySize">The size of the byte array</param>
        [DllImport("Talmevel.Native.Media.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetBytes")]
        private static extern PanErr GetBytesW([Out] byte[] bytes, ulong byteArrayKey, int byteArraySize);

        [DllImport("Talmevel.Native.Media", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetBytes")]
        private static extern PanErr GetBytesL([Out] byte[] bytes, ulong byteArrayKey, int byteArraySize);

        /// <summary>
        /// (OS Variatic) Run discover on raw device or movie file.
        /// </summary>
        /// <param name="byteArrayKey">The key which can be used to retrieve the byte array</param>
        /// <param name="byteArraySize">The size of the byte array</param> 
        /// <param name="filename">The file or device to open</param>
        /// <param name="secondsAllowed">The number of seconds to allow the job to run</param> 
        /// <returns>Any platform errors that occurred in the process.</returns>
        public static PanErr Discover(out ulong byteArrayKey, out int byteArraySize, string filename, int secondsAllowed) {
            // Every wrapper sends non-Windows platforms to the extensionless import, and both
            // imports bind to the same native entry point.
            if (!isWindows.Value) {
                return DiscoverL(out byteArrayKey, out byteArraySize, filename, secondsAllowed);
            }

            return DiscoverW(out byteArrayKey, out byteArraySize, filename, secondsAllowed);
        }

        /// <summary>
        /// (OS Variatic) Releases the byte array associated with given key at the native side. Should be used to prevent memory leaks.
        /// </summary>
        /// <param name="byteArrayKey">The key used to identify the byte array which is to be cleared from memory</param>      
        public static PanErr FreeBytes(ulong byteArrayKey) {
            // Each key returned by Discover must be freed here after its bytes are read, because
            // the native side owns that memory.
            if (!isWindows.Value) {
                return FreeBytesL(byteArrayKey);
            }

            return FreeBytesW(byteArrayKey);
        }

        /// <summary>
        /// (OS Variatic) This method returns the byte array which to the key retrieved from GetDiscoveryKey
        /// </summary>
        /// <param name="bytes">The byte array to retrieve with the given key/size</param>
        /// <param name="byteArrayKey">The key which can be used to retrieve the byte array</param>
        /// <param name="byteArraySize">The size of the byte array</param>
        public static PanErr GetBytes([Out]byte[] bytes, ulong byteArrayKey, int byteArraySize) {
            // The caller supplies a buffer of at least byteArraySize bytes, sized from the value
            // Discover returned.
            if (!isWindows.Value) {
                return GetBytesL(bytes, byteArrayKey, byteArraySize);
            }

            return GetBytesW(bytes, byteArrayKey, byteArraySize);
        }
    }
}

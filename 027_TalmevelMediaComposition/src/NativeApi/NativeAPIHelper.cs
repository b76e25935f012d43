/*
 * Asks the native library for a device listing filtered by class and capability strings, copies
 * the resulting bytes out through a string handle, and parses them as a UTF-8 JSON list of
 * DeviceInfo. NativeDevice supplies the handle and the byte count, and NativeString fills a buffer
 * of exactly that size.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using Talmevel.Media.Error;
using Talmevel.Media.Common.Data.Devices.V1;
using Talmevel.Common;
using Talmevel.Settings;
using Talmevel.Media.Logging;

namespace Talmevel.Media.Composition.NativeApi
{

    public static class NativeApiHelper
    {
        public static List<DeviceInfo> ListDevices(string filterClasses, string filterCaps)
        {
            // Get the length of the string

            ulong stringHandle;
            ulong sizeOfBytes;
            // stringHandle and sizeOfBytes come back together; the byte count sizes the buffer
            // below, and the return code is checked before either is used.
            PanErr retVal = NativeDevice.GetDeviceListingLength(out stringHandle, out sizeOfBytes, filterClasses, filterCaps);
            ChkExpect.AreEqual(PanErr.Success, retVal, "Failed to list devices classes=\"{0}\", caps:  {1}", filterClasses, filterCaps);
            // sizeOfBytes is compared with zero before a buffer of that size is allocated.
            ChkExpect.IsLessThan((ulong)0, sizeOfBytes, "String has length of 0.");

            // Get the string

            Byte[] stringBytes = new Byte[sizeOfBytes];

            retVal = NativeString.GetString(stringBytes, stringHandle);
            ChkExpect.AreEqual(PanErr.Success, retVal, "Failed to get native string handle={0}, sizeOfBytes={1}.", stringHandle, sizeOfBytes);

            // Parse the JSON string

            List<DeviceInfo> deviceList = null;

            try
            {
                using (MemoryStream memoryStream = new MemoryStream(stringBytes))
                {
                    using (StreamReader reader = new StreamReader(memoryStream, System.Text.Encoding.UTF8))
                    {
                        // Newtonsoft returns null for a JSON literal null, so this method can
                        // return null as well as a list.
                        deviceList = (List<DeviceInfo>)JsonSerializer.Create().Deserialize(reader, typeof(List<DeviceInfo>));
                    }
                }
            }
            catch (Exception ex)
            {
                // The bytes are decoded again here so the exception message carries the exact text
                // that failed to parse, with the parser's exception kept as the inner one.
                string deviceInfoJson = System.Text.Encoding.UTF8.GetString(stringBytes);
                throw new InvalidDataException("Failed to JSON-deserialize the following string from the native code layer: " + deviceInfoJson, ex);
            }

            return deviceList;
        }
    }
}

using System;

namespace Talmevel.Shared.Utilities
{
    public static class TransformUtil
    {
        /// <summary>
        /// Converts a 64bit (unsigned) integer to a byte array with a fixed length.
        /// Method will truncate or pad as necessary with 0 bytes.
        /// Result will be a big endian byte array.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="numBytes"></param>
        /// <returns></returns>
        public static byte[] ToBytes(ulong value, uint numBytes)
        {
            byte[] fixedSizeBytes = null;
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
            {
                // Reversing on little-endian machines puts the most significant byte first.
                Array.Reverse(bytes);
            }

            if (bytes.Length == numBytes)
            {
                fixedSizeBytes = bytes;
            }
            else
            {
                fixedSizeBytes = new byte[numBytes];
                if (numBytes > bytes.Length)
                {
                    // Padding goes on the left as leading zeros, so the value stays right-aligned.
                    int part1 = ((int)numBytes - bytes.Length);

                    for (int i = 0; i < bytes.Length; i++)
                    {
                        fixedSizeBytes[part1 + i] = bytes[i];
                    }
                }
                else
                {
                    // Truncation drops the high-order leading bytes.
                    int diff = bytes.Length - (int)numBytes;
                    for (int i = 0; i < numBytes; i++)
                    {
                        fixedSizeBytes[i] = bytes[i + diff];
                    }
                }
            }
            
            return fixedSizeBytes;
        }


        public static Guid ToGuid(ulong value)
        {
            // The value fills the last 8 bytes and the first 8 are zero. Guid's byte constructor
            // reorders its first fields, so the printed text does not match this byte order
            // exactly.
            return new Guid(ToBytes(value, 16));
        }
    }
}

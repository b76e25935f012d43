/*
 * Computes an MD5 digest of a file's contents and formats digests as lowercase hex, optionally
 * wrapped in double quotes as an ETag value.
 */
using System.Security.Cryptography;
using System.IO;

namespace Talmevel.Shared.Helpers
{
    public static class HashHelpers
    {
        public static byte[] GetHashBytesForFile(string filename)
        {
            using (MD5 md5Hasher = MD5.Create())
            using (Stream stream = File.OpenRead(filename))
            {
                return md5Hasher.ComputeHash(stream);
            }
        }

        public static string ConvertMd5ToETag(byte[] hash)
        {
            string hex = Hexify(hash);
            // A 16-byte MD5 digest becomes 32 hex characters inside literal double quotes.
            return "\"" + hex + "\"";
        }

        public static string Hexify(this byte[] bytes)
        {
            var builder = new System.Text.StringBuilder();

            foreach (var byteValue in bytes)
            {
                // The "x2" format pads each byte to two lowercase digits, so 0x0A becomes "0a". An
                // empty array gives "".
                builder.Append(byteValue.ToString("x2"));
            }

            return builder.ToString();
        }
    }
}

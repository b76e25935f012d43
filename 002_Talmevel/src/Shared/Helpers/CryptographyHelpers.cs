using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// Talmevel's symmetric encryption of short texts (CSRF tokens, a password sent to the server): AES-256-CBC under the
    /// key of the setting CryptographyKey (base64 of 32 bytes), which the server shares. The result is base64 of a fresh
    /// IV followed by the cipher text.
    /// </summary>
    public static class CryptographyHelpers
    {
        private const string RandomStringCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        public static string Encrypt(string plainText)
        {
            using (Aes aes = CreateAes())
            {
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(plain, 0, plain.Length);
                    }

                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        /// <summary>
        /// Throws FormatException or CryptographicException for text that Encrypt did not make under this key.
        /// </summary>
        public static string Decrypt(string encryptedText)
        {
            byte[] encrypted = Convert.FromBase64String(encryptedText);
            using (Aes aes = CreateAes())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(encrypted, iv, iv.Length);
                aes.IV = iv;
                using (var input = new MemoryStream(encrypted, iv.Length, encrypted.Length - iv.Length))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// A random string of letters and digits from a cryptographic random source.
        /// </summary>
        public static string GetRandomString(int length)
        {
            var builder = new StringBuilder(length);
            byte[] random = new byte[length];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(random);
            }

            foreach (byte b in random)
            {
                builder.Append(RandomStringCharacters[b % RandomStringCharacters.Length]);
            }

            return builder.ToString();
        }

        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            aes.Key = Convert.FromBase64String(Settings.Default.CryptographyKey);
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}

/*
 * Envelope-encrypts strings. Each Encrypt asks the key management service for a fresh data key,
 * returned both plain and wrapped by the master key, and AES-256-CBC encrypts the UTF-8 text with
 * it under a new random IV. It then wipes the plain key and returns Base64 of the IV followed by
 * the cipher text, plus Base64 of the wrapped key. Decrypt reverses this: it splits off the first
 * 16 bytes as the IV and has the service unwrap the key. One shared Aes object supplies IVs and
 * transforms, and disposing the instance disposes it.
 */
using Talmevel.Log.Application;

using System;
using System.Security.Cryptography;
using System.Text;

namespace Talmevel.Common.Encryption
{
    public class EncryptionWithDataKey : SafeDisposable, IEncryptWithDataKey
    {
        private static readonly int AesBlockSizeBit = 128;
        /// <summary>
        /// 128 / 8 = 16 bytes, which is both the IV length and the size of the prefix on every
        /// encrypted output.
        /// </summary>
        private static readonly int IVSizeByte = AesBlockSizeBit / 8;
        private static readonly int AesKeySizeBit = 256;

        private readonly IKeyManagementService kms;
        private readonly string masterKeyId;
        private readonly Aes aes;
        /// <summary>
        /// Makes GenerateIV and the IV read one step, because the Aes object is shared between
        /// calls.
        /// </summary>
        private readonly object aesIVLock = new object();

        /// <param name="masterKeyId">alias or id of Master Key</param>
        public EncryptionWithDataKey(IKeyManagementService kms, string masterKeyId)
        {
            this.kms = kms;
            this.masterKeyId = masterKeyId;

            aes = new AesCryptoServiceProvider();
            aes.BlockSize = AesBlockSizeBit;
            aes.KeySize = AesKeySizeBit;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
        }

        public bool Encrypt(string plain, out string encrypted, out string encryptedEncryptionKey)
        {
            encrypted = null;
            encryptedEncryptionKey = null;
            byte[] encryptionKeyPlain, encryptionKeyEncrypted;

            // If the service returns false, both outputs stay null and a failure event is logged
            // instead of an exception being thrown.
            if (kms.GenerateNewKey(masterKeyId, out encryptionKeyPlain, out encryptionKeyEncrypted))
            {
                // A fresh IV is generated for every encryption.
                // lock it to make sure (IV, Encrypted key) pair is consistent.
                byte[] iv;
                lock (aesIVLock)
                {
                    aes.GenerateIV();
                    iv = aes.IV;
                }
                ChkExpect.AreEqual(iv.Length, IVSizeByte, nameof(IVSizeByte));


                byte[] encryptedTextBytes;
                // The key and IV are passed explicitly, so the Aes object's own Key property is
                // not used.
                using (ICryptoTransform encryptor = aes.CreateEncryptor(encryptionKeyPlain, iv))
                {
                    byte[] plainTextBytes = Encoding.UTF8.GetBytes(plain);
                    encryptedTextBytes = encryptor.TransformFinalBlock(plainTextBytes, 0, plainTextBytes.Length);
                }
                // Zeroes the plain data key once the encryptor is done, so only the wrapped copy
                // leaves this method.
                System.Array.Clear(encryptionKeyPlain, 0, encryptionKeyPlain.Length);

                // The first N bytes (vector) are the IV, used in decryption, followed by the encrypted plain text.
                byte[] output = new byte[iv.Length + encryptedTextBytes.Length];
                Buffer.BlockCopy(iv, 0, output, 0, iv.Length);
                Buffer.BlockCopy(encryptedTextBytes, 0, output, iv.Length, encryptedTextBytes.Length);

                // Example: 5 bytes of UTF-8 pad to one 16-byte block, so the output is 16 + 16 =
                // 32 bytes, or 44 Base64 characters.
                encrypted = Convert.ToBase64String(output);
                encryptedEncryptionKey = Convert.ToBase64String(encryptionKeyEncrypted);

                return true;
            }

            ApplicationLogger.LogSafe(EventDefinition.Common_EncryptWithDataKey_KMSGenerateNewKey_Failed);
            return false;
        }

        public bool Decrypt(string encrypted, string encryptedEncryptionKey, out string plain)
        {
            plain = null;
            // Malformed Base64 throws FormatException here, and input shorter than 16 bytes throws
            // in the copy below. Neither is caught, so both propagate instead of returning false.
            byte[] encryptedBytes = Convert.FromBase64String(encrypted);

            byte[] iv = new byte[IVSizeByte];
            Buffer.BlockCopy(encryptedBytes, 0, iv, 0, iv.Length);

            byte[] encryptedTextBytes = new byte[encryptedBytes.Length - iv.Length];
            Buffer.BlockCopy(encryptedBytes, iv.Length, encryptedTextBytes, 0, encryptedTextBytes.Length);

            byte[] encryptionKeyEncrypted = Convert.FromBase64String(encryptedEncryptionKey);
            byte[] encryptionKeyBytes;
            // If unwrapping fails, plain stays null, a failure event is logged and the method
            // returns false.
            if (kms.DecryptKey(masterKeyId, encryptionKeyEncrypted, out encryptionKeyBytes))
            {
                using (ICryptoTransform decryptor = aes.CreateDecryptor(encryptionKeyBytes, iv))
                {
                    byte[] plainTextBytes = decryptor.TransformFinalBlock(encryptedTextBytes, 0, encryptedTextBytes.Length);
                    plain = Encoding.UTF8.GetString(plainTextBytes);
                }
                System.Array.Clear(encryptionKeyBytes, 0, encryptionKeyBytes.Length);
                return true;
            }

            ApplicationLogger.LogSafe(EventDefinition.Common_EncryptWithDataKey_DecryptKey_Failed);
            return false;
        }


        protected override void CleanupDisposableObjects()
        {
            aes?.Dispose();
        }

        protected override void CleanupUnmanagedResources()
        {
            // nop
        }
    }
}

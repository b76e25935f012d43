/*
 * Implements IEncryptWithDataKey without any cipher. Encrypt copies the plain text to the output
 * unchanged and Decrypt copies it back, and both always return true. Each construction logs a
 * warning event.
 */
using System.Security.Cryptography;

using Talmevel.Log.Application;

namespace Talmevel.Common.Encryption
{
    /// <summary>
    /// NOT ACTUALLY ENCRYPTION. THIS IS FOR USE ONLY IN DEVELOPMENT ENVIRONMENTS, BY REPLACING IEncryptWithDataKey IN AUTOFAC.
    /// </summary>
    public class DummyEncryptionWithDataKey : SafeDisposable, IEncryptWithDataKey
    {
        public DummyEncryptionWithDataKey()
        {
            // This runs on every construction, so each instance leaves an entry in the log.
            ApplicationLogger.LogSafe(EventDefinition.Common_DummyEncryptWithDataKey_DoNotUse);
        }

        public bool Encrypt(string plain, out string encrypted, out string encryptedEncryptionKey)
        {
            encrypted = plain;
            // The key output is a fixed marker string, and Decrypt ignores its key argument, so
            // any key value round-trips.
            encryptedEncryptionKey = "plain";

            return true;
        }

        public bool Decrypt(string encrypted, string encryptedEncryptionKey, out string plain)
        {
            plain = encrypted;

            return true;
        }


        protected override void CleanupDisposableObjects()
        {
            //nop
        }

        protected override void CleanupUnmanagedResources()
        {
            //nop
        }
    }
}

/*
 * Encrypt returns cipher text plus its encrypted key, and Decrypt needs both back; instances are
 * disposable.
 */
using System;

namespace Talmevel.Common.Encryption
{
    public interface IEncryptWithDataKey
        : IDisposable
    {
        bool Encrypt(string plain, out string encrypted, out string encryptedEncryptionKey);
        bool Decrypt(string encrypted, string encryptedEncryptionKey, out string plain);
    }
}

/*
 * Issues data keys as plain and master-key-encrypted copies, and decrypts such copies; failures
 * return false.
 */
namespace Talmevel.Common.Encryption
{
    public interface IKeyManagementService
    {
        bool GenerateNewKey(string masterKeyId, out byte[] encryptionKeyPlain, out byte[] encryptionKeyEncrypted);
        bool DecryptKey(string masterKeyId, byte[] encryptionKeyEncrypted, out byte[] encryptionKeyPlain);
    }
}

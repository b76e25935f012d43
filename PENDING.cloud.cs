// PENDING (branch cloud): placeholder until s2 brings in 020's Talmevel.Common.Encryption.IKeyManagementService; the
// lead removes this file then. Only the members 019's AwsKms implements.
namespace Talmevel.Common.Encryption
{
    public interface IKeyManagementService
    {
        bool GenerateNewKey(string masterKeyId, out byte[] encryptionKeyPlain, out byte[] encryptionKeyEncrypted);
        bool DecryptKey(string masterKeyId, byte[] encryptionKeyEncrypted, out byte[] encryptionKeyPlain);
    }
}

// PENDING (branch cloud): placeholders until s2 brings in 020 whole (IKeyManagementService, LanguageHelpers); the
// lead removes this file then. Only the members 019 and 025 call.
namespace Talmevel.Common.Encryption
{
    public interface IKeyManagementService
    {
        bool GenerateNewKey(string masterKeyId, out byte[] encryptionKeyPlain, out byte[] encryptionKeyEncrypted);
        bool DecryptKey(string masterKeyId, byte[] encryptionKeyEncrypted, out byte[] encryptionKeyPlain);
    }
}

// Placeholder until s2 brings in 020's Talmevel.Common.Helpers.LanguageHelpers; only what 025 calls.
namespace Talmevel.Common.Helpers
{
    using System;

    public static class LanguageHelpers
    {
        public static bool IsNullOrDefault<T>(T argument)
        {
            if (argument == null || object.Equals(argument, default(T)))
            {
                return true;
            }
            if (Nullable.GetUnderlyingType(typeof(T)) != null)
            {
                return false;
            }
            var type = argument.GetType();
            return type.IsValueType && type != typeof(T) && Activator.CreateInstance(type).Equals(argument);
        }
    }
}

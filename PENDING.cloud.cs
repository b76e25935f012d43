// PENDING (branch cloud): placeholders until s2/s3 land ChkArg/ChkExpect, AsyncHelper (joined into Talmevel.Common) and
// 020's IKeyManagementService; the lead removes this file then. Only the members 019 and 010 call.
using System;
using System.Threading.Tasks;

namespace Talmevel.Common
{
    public static class ChkArg
    {
        public static void IsNotNull(object value, string message)
        {
            if (value == null) throw new ArgumentNullException(message);
        }

        public static void IsNotNullOrWhiteSpace(string value, string message)
        {
            if (string.IsNullOrWhiteSpace(value)) throw new ArgumentException(message);
        }
    }

    public static class ChkExpect
    {
        public static void IsNotNull(object value, string message)
        {
            if (value == null) throw new InvalidOperationException(message);
        }
    }

    public static class AsyncHelper
    {
        public static TResult RunSync<TResult>(Func<Task<TResult>> func) => Task.Run(func).GetAwaiter().GetResult();
    }
}

namespace Talmevel.Common.Encryption
{
    public interface IKeyManagementService
    {
        bool GenerateNewKey(string masterKeyId, out byte[] encryptionKeyPlain, out byte[] encryptionKeyEncrypted);
        bool DecryptKey(string masterKeyId, byte[] encryptionKeyEncrypted, out byte[] encryptionKeyPlain);
    }
}

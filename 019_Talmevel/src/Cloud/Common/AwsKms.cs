#pragma warning disable 1591

using System;
using System.IO;
using System.Threading;

using Amazon;
using Amazon.KeyManagementService;
using Amazon.KeyManagementService.Model;
using Amazon.Runtime;

using Talmevel.Common;
using Talmevel.Common.Encryption;
using Talmevel.Log.Application;



namespace Talmevel.Cloud.Common
{
    /// <summary>
    /// Wraps AWS KMS to create and unwrap data keys. Service errors are reported as false rather
    /// than thrown.
    /// </summary>
    public class AwsKms : IKeyManagementService
    {
        /// <summary>
        /// One client per instance, reused for every request.
        /// </summary>
        private readonly AmazonKeyManagementServiceClient client;
        
        /// <summary>
        /// Initializes Key Management Client with AWS Role
        /// </summary>
        /// <param name="region">region must be provided</param>
        public AwsKms(string region)
        {
            ChkArg.IsNotNullOrWhiteSpace(region, "region is not specified");

            // With no explicit keys, the SDK resolves credentials itself, for example from the
            // instance role.
            this.client = new AmazonKeyManagementServiceClient(this.GetConfig(region));
        }

        /// <summary>
        /// Initializes Key Management Client
        /// </summary>
        /// <param name="region">region must be provided</param>
        /// <param name="iamKey">IAM key must be provided</param>
        /// <param name="iamSecret">IAM secret must be provided</param>
        public AwsKms(string region, string iamKey, string iamSecret)
        {
            ChkArg.IsNotNullOrWhiteSpace(region, "region is not specified");
            ChkArg.IsNotNullOrWhiteSpace(iamKey, "IAM key is not provided");
            ChkArg.IsNotNullOrWhiteSpace(iamSecret, "IAM secret is not provided");

            // Explicit IAM credentials take precedence over any role credentials the SDK could
            // otherwise find.
            this.client = new AmazonKeyManagementServiceClient(iamKey, iamSecret, this.GetConfig(region));
        }

        /// <summary>
        /// Sets KMS client configuration
        /// </summary>
        /// <param name="region">region is expected to be supported by AWS</param>
        /// <returns>AmazonKeyManagementServiceConfig object</returns>
        private AmazonKeyManagementServiceConfig GetConfig(string region)
        {
            var managementServiceConfig = new AmazonKeyManagementServiceConfig();
            // An unknown system name does not fail here. The failure only surfaces when the first
            // request is sent.
            managementServiceConfig.RegionEndpoint = RegionEndpoint.GetBySystemName(region);

            // configure to retry more aggressively with an exponential backoff, vs default
            managementServiceConfig.RetryMode = RequestRetryMode.Standard;
            // With standard retry mode, one call makes up to 4 attempts: the first try plus 3
            // retries.
            managementServiceConfig.MaxErrorRetry = 3;
            // Each attempt may take up to 60 seconds, so with retries a single call can block for
            // several minutes.
            managementServiceConfig.Timeout = TimeSpan.FromSeconds(60);

            return managementServiceConfig;
        }

        /// <summary>
        /// Generates new AES 256 encryption key with a plain text and encrypted data
        /// </summary>
        /// <param name="masterKeyId">AWS master key used to encrypt the encryption key</param>
        /// <param name="encryptionKeyPlain">encryption key in plain text</param>
        /// <param name="encryptionKeyEncrypted">encryption key encypted with the given master key</param>
        /// <returns>returns true when the execution succeeds, false otherwise</returns>
        public bool GenerateNewKey(string masterKeyId, out byte[] encryptionKeyPlain, out byte[] encryptionKeyEncrypted)
        {
            ChkArg.IsNotNullOrWhiteSpace(masterKeyId, "masterKeyId is not provided");

            // Both outputs are null whenever the method returns false.
            encryptionKeyPlain = null;
            encryptionKeyEncrypted = null;

            try
            {
                var request = new GenerateDataKeyRequest()
                {
                    KeyId = masterKeyId,
                    KeySpec = DataKeySpec.AES_256
                };

                // Blocks the calling thread until KMS answers, which keeps the synchronous
                // interface for callers.
                var response = AsyncHelper.RunSync(() => this.client.GenerateDataKeyAsync(request));

                encryptionKeyPlain = response.Plaintext.ToArray();
                // Callers should store only the ciphertext blob. The plaintext array is the usable
                // AES-256 key, 32 bytes long.
                encryptionKeyEncrypted = response.CiphertextBlob.ToArray();
                return true;
            }
            catch (AmazonKeyManagementServiceException exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.AwsKms_GenerateNewKey_Exception, exception);
                return false;
            }
        }

        /// <summary>
        /// Decrypts encypted encrytion key.
        /// </summary>
        /// <param name="masterKeyId">Master key used in encryption</param>
        /// <param name="encryptionKeyEncrypted">Encypted Encryption Key</param>
        /// <param name="encryptionKeyPlain">Encryption Key in plain text</param>
        /// <returns>returns true when execution succeeds, false otherwise</returns>
        public bool DecryptKey(string masterKeyId, byte[] encryptionKeyEncrypted, out byte[] encryptionKeyPlain)
        {
            ChkArg.IsNotNullOrWhiteSpace(masterKeyId, "masterKeyId is not provided");
            // An empty array passes this check and is sent to KMS, which rejects it as a service
            // error and so produces false.
            ChkArg.IsNotNull(encryptionKeyEncrypted, "encryptionKeyEncrypted canot be null");

            encryptionKeyPlain = null;
            try
            {
                var request = new DecryptRequest()
                {
                    KeyId = masterKeyId,
                    CiphertextBlob = new MemoryStream(encryptionKeyEncrypted)
                };

                var response = AsyncHelper.RunSync(() => client.DecryptAsync(request));

                encryptionKeyPlain = response.Plaintext.ToArray();
                return true;
            }
            catch (AmazonKeyManagementServiceException exception)
            {
                ApplicationLogger.LogSafe(EventDefinition.AwsKms_DecryptKey_Exception, exception);
                return false;
            }
        }
    }
}

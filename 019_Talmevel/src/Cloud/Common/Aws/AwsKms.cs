using System;
using System.IO;

using Amazon;
using Amazon.KeyManagementService;
using Amazon.KeyManagementService.Model;

using Talmevel.Common;
using Talmevel.Common.Encryption;
using Talmevel.Log.Application;

namespace Talmevel.Cloud.Common.Aws
{
    /// <summary>
    /// Wraps the key management client; the region decides which key store is used.
    /// </summary>
    public class AwsKms : IKeyManagementService
    {
        private readonly AmazonKeyManagementServiceClient client;

        /// <summary>
        /// Instantiates Aws Kms service with credentials from hosting machine 
        /// </summary>
        /// <param name="region">aws region where kms resides, might be different from the region where machine resides</param>
        public AwsKms(string region)
        {
            ChkArg.IsNotNullOrWhiteSpace(region, "region is not specified");
            // No credentials are passed, so the SDK's default credential chain supplies them.
            this.client = new AmazonKeyManagementServiceClient(GetConfig(region));
        }
        
        /// <summary>
        /// Instantiates Aws Kms service with provided iam credentials. For test purposes only.
        /// </summary>
        public AwsKms(string region, string iamKey, string iamSecret)
        {
            ChkArg.IsNotNullOrWhiteSpace(region, "region is not specified");
            ChkArg.IsNotNullOrWhiteSpace(iamKey, "IAM key is not provided");
            ChkArg.IsNotNullOrWhiteSpace(iamSecret, "IAM secret is not provided");
            this.client = new AmazonKeyManagementServiceClient(iamKey, iamSecret, GetConfig(region));
        }

        private AmazonKeyManagementServiceConfig GetConfig(string region)
        {
            // Up to 3 retries in standard mode with a 60-second request timeout.
            return new Amazon.KeyManagementService.AmazonKeyManagementServiceConfig
            {
                RegionEndpoint = RegionEndpoint.GetBySystemName(region),
                RetryMode = Amazon.Runtime.RequestRetryMode.Standard,
                MaxErrorRetry = 3,
                Timeout = TimeSpan.FromSeconds(60)
            };

        }

        /// <summary>
        /// Generates new Data Encryption Key
        /// </summary>
        /// <param name="masterKeyId">Customer master key, also mentioned hereafter as CMK</param>
        /// <param name="encryptionKeyPlain">Encryption key - plain text version. This key may later be used for mediaa files encryption and other cryptographic operations</param>
        /// <param name="encryptionKeyEncrypted">Encryption key encrypted with CMK</param>
        /// <returns>Boolean value indicating if operation succeeded</returns>
        public bool GenerateNewKey(string masterKeyId, out byte[] encryptionKeyPlain, out byte[] encryptionKeyEncrypted)
        {
            // Outputs are cleared first so both are null whenever false is returned.
            ChkArg.IsNotNullOrWhiteSpace(masterKeyId, "masterKeyId is not provided");

            encryptionKeyPlain = null;
            encryptionKeyEncrypted = null;

            try
            {
                var request = new GenerateDataKeyRequest()
                {
                    KeyId = masterKeyId,
                    KeySpec = DataKeySpec.AES_256
                };

                // Blocks the calling thread until the service answers.
                var response = AsyncHelper.RunSync(() => client.GenerateDataKeyAsync(request));
                // Buffer contents are copied into new arrays.
                encryptionKeyPlain = response.Plaintext.ToArray();
                encryptionKeyEncrypted = response.CiphertextBlob.ToArray();

                return true;
            }
            catch (AmazonKeyManagementServiceException ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.AwsKms_GenerateNewKey_Exception, ex);
                return false;
            }
        }

        /// <summary>
        /// Converts ecrypted encryption key into plain text key
        /// </summary>
        /// <param name="masterKeyId">Customer master key, also mentioned hereafter as CMK</param>
        /// <param name="encryptionKeyEncrypted">Encryption key to be decrypted</param>
        /// <param name="encryptionKeyPlain">Encryption key - plain text version. This key may later be used for mediaa files encryption and other cryptographic operations</param>
        /// <returns>Boolean value indicating if operation succeeded</returns>
        public bool DecryptKey(string masterKeyId, byte[] encryptionKeyEncrypted, out byte[] encryptionKeyPlain)
        {
            ChkArg.IsNotNullOrWhiteSpace(masterKeyId, "masterKeyId is not provided");
            ChkArg.IsNotNull(encryptionKeyEncrypted, "encryptionKeyEncrypted canot be null");
            
            // Null whenever the method returns false.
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
            catch (AmazonKeyManagementServiceException ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.AwsKms_DecryptKey_Exception, ex);
                return false;
            }
        }
    }   
}

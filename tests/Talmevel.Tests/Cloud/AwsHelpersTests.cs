/*
 * Tests the AWS helper code against one local moto server that the "moto" collection fixture
 * starts and points the SDK at through environment settings, so clients built without arguments
 * reach it. Each test first makes its resources with plain SDK clients (a KMS key, an EC2
 * instance, S3 objects, a DynamoDB table) and then checks the helper under test against them. All
 * tests of the collection share that server, so what one test creates stays there for the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Amazon.EC2;
using Amazon.EC2.Model;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using KeyType = Amazon.DynamoDBv2.KeyType;
using Tag = Amazon.EC2.Model.Tag;
using Amazon.KeyManagementService;
using Amazon.KeyManagementService.Model;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Talmevel.Aws;
using Talmevel.Common.Encryption;
using Talmevel.Cloud.Common.Aws;
using Xunit;

namespace Talmevel.Tests.Cloud
{
    /// <summary>
    /// Joining this collection gives the class the shared MotoServer fixture, which exists before
    /// the first test runs.
    /// </summary>
    [Collection("moto")]
    public class AwsHelpersTests
    {
        [Fact]
        public async Task AwsKms_GeneratesADataKey_DecryptsItBack_AndServesEnvelopeEncryption_FailuresReportedAsFalse()
        {
            string keyId;
            // The client takes its region, endpoint and credentials from the environment that the
            // fixture set, so the key is made on the local server.
            using (var client = new AmazonKeyManagementServiceClient())
            {
                keyId = (await client.CreateKeyAsync(new CreateKeyRequest())).KeyMetadata.KeyId;
            }

            // Region and credentials are given explicitly here, with the same values the fixture
            // puts in the environment.
            var kms = new AwsKms("us-east-1", "test", "test");
            Assert.True(kms.GenerateNewKey(keyId, out var plain, out var encrypted));
            // A 32-byte plaintext data key is 256 bits.
            Assert.Equal(32, plain.Length);
            // The encrypted blob differs from the plaintext, so the wrapped key is not the key
            // itself.
            Assert.NotEqual(plain, encrypted);
            Assert.True(kms.DecryptKey(keyId, encrypted, out var decrypted));
            Assert.Equal(plain, decrypted);

            // Three bytes are no valid ciphertext; the failure comes back as false with a null out
            // value, not as an exception.
            Assert.False(kms.DecryptKey(keyId, new byte[] { 1, 2, 3 }, out var none));
            Assert.Null(none);

            // Envelope encryption (020) as the program joins it: a fresh data key from KMS for each text.
            using (var encryption = new EncryptionWithDataKey(kms, keyId))
            {
                Assert.True(encryption.Encrypt("refresh-token ü", out string text, out string wrappedKey));
                Assert.True(encryption.Encrypt("refresh-token ü", out string textAgain, out _));
                // Because each Encrypt call wraps its own data key, the same text gives two
                // different outputs; only the first call's wrapped key is kept for decrypting.
                Assert.NotEqual(text, textAgain);

                Assert.True(encryption.Decrypt(text, wrappedKey, out string plainText));
                Assert.Equal("refresh-token ü", plainText);
                // A wrapped key that cannot be decrypted makes Decrypt return false.
                Assert.False(encryption.Decrypt(text, Convert.ToBase64String(new byte[] { 1, 2, 3 }), out _));
            }

            // No key exists under this alias, so getting a data key fails and Encrypt reports it
            // as false.
            using (var encryption = new EncryptionWithDataKey(kms, "alias/missing"))
            {
                Assert.False(encryption.Encrypt("x", out _, out _));
            }
        }

        [Fact]
        public async Task GetTagFromInstance_FindsATagOfAnInstanceIgnoringCase_AndThrowsForAMissingTag()
        {
            string instanceId;
            using (var ec2 = new AmazonEC2Client())
            {
                // Any image moto lists will do; RunInstances only needs some valid image id.
                var image = (await ec2.DescribeImagesAsync(new DescribeImagesRequest())).Images.First().ImageId;
                // The tag is set at launch through a tag specification, so the instance carries
                // Environment=qa from the start.
                instanceId = (await ec2.RunInstancesAsync(new RunInstancesRequest
                {
                    ImageId = image,
                    MinCount = 1,
                    MaxCount = 1,
                    TagSpecifications = new List<TagSpecification>
                    {
                        new TagSpecification { ResourceType = ResourceType.Instance, Tags = new List<Tag> { new Tag("Environment", "qa") } },
                    },
                })).Reservation.Instances[0].InstanceId;
            }

            var credentials = new BasicAWSCredentials("test", "test");
            // Asking for "environment" finds the tag named "Environment", so tag names match
            // regardless of case.
            Assert.Equal("qa", AwsHelpers.GetTagFromInstance(credentials, "us-east-1", instanceId, "environment"));
            // A tag the instance lacks throws KeyNotFoundException rather than returning null.
            Assert.Throws<KeyNotFoundException>(() => AwsHelpers.GetTagFromInstance(credentials, "us-east-1", instanceId, "Role"));
        }

        [Fact]
        public void GetSecurityCredential_KeepsTheSessionTokenOfTheInstanceProfileRole()
        {
            // The SDK reads the instance profile's role credentials from moto's metadata service.
            Environment.SetEnvironmentVariable("AWS_EC2_METADATA_DISABLED", "false");
            // The finally sets the variable back to "true" even when an assertion fails, so the
            // metadata lookup stays off for the tests that follow.
            try
            {
                var credential = AwsHelpers.GetSecurityCredential();
                Assert.Equal("test-key", credential.AccessKey);
                Assert.Equal("test-secret-key", credential.SecretKey);
                // The token is checked along with the key and secret because role credentials are
                // only usable with their session token.
                Assert.Equal("test-session-token", credential.Token);
            }
            finally
            {
                Environment.SetEnvironmentVariable("AWS_EC2_METADATA_DISABLED", "true");
            }
        }

        [Fact]
        public async Task GetObjectsAsync_PagesThroughMoreKeysThanOneListingHolds()
        {
            using (var s3 = new AmazonS3Client(new AmazonS3Config { ForcePathStyle = true }))
            {
                await s3.PutBucketAsync("listing");
                // One listing page holds 1000 keys.
                for (var batch = 0; batch < 1001; batch += 50)
                {
                    // Keys go up 50 at a time in parallel; Math.Min trims the last batch: at batch
                    // 1000 it is min(50, 1) = 1, so keys session/0000 to session/1000 make 1001 in
                    // all.
                    await Task.WhenAll(Enumerable.Range(batch, Math.Min(50, 1001 - batch)).Select(i =>
                        s3.PutObjectAsync(new PutObjectRequest { BucketName = "listing", Key = $"session/{i:D4}.ts", ContentBody = "x" })));
                }
                await s3.PutObjectAsync(new PutObjectRequest { BucketName = "listing", Key = "other/Index.m3u8", ContentBody = "xy" });

                // With null as the second argument the set holds every key of the bucket.
                var objects = await s3.GetObjectsAsync("listing", null, CancellationToken.None);

                // 1001 session keys plus one other key make 1002, more than one 1000-key page
                // holds, so a second page must have been read.
                Assert.Equal(1002, objects.Count);
                // GetDirectory counts only the keys under "session/" and leaves out
                // other/Index.m3u8.
                Assert.Equal(1001, objects.GetDirectory("session/").Count);
                // The lookup differs from the stored key "other/Index.m3u8" only in case, so the
                // set's keys are matched regardless of case; Size 2 is the length of "xy".
                Assert.True(objects.TryGetValue("OTHER/index.m3u8", out var index));
                Assert.Equal(2, index.Size);
            }
        }

        [Fact]
        public void S3ObjectSet_GetDirectory_TakesSubfoldersWithNonAsciiNames()
        {
            // The set is filled by hand, so this test needs no server.
            var objects = new S3ObjectSet();
            foreach (var key in new[] { "talk/a.ts", "talk/été/b.ts", "tall.ts" })
            {
                objects.Add(new S3Object { Key = key, Size = 1 });
            }

            // Both "talk/" keys count, including the one in the "été" subfolder; "tall.ts" shares
            // the letters "tal" but not the prefix "talk/", so it is left out.
            Assert.Equal(2, objects.GetDirectory("talk/").Count);
        }

        [Fact]
        public async Task RegionalClient_UsesTheDeployedRegionAndStoredProfile_WithTablesPrefixedByEnvironment()
        {
            // Off AWS the environment is the fallback "deployed", which has no prefix of its own.
            Assert.Equal("dev_deployed", DynamoDbHelpers.TableNameEnvironmentPrefix);

            var client = DynamoDbHelpers.RegionalClient;
            Assert.NotNull(client);
            // With the prefix checked above, the table is named "dev_deployed_sessions".
            var table = DynamoDbHelpers.TableNameEnvironmentPrefix + "_sessions";
            // Pay-per-request billing lets the table be created without giving any throughput.
            await client.CreateTableAsync(new CreateTableRequest
            {
                TableName = table,
                KeySchema = new List<KeySchemaElement> { new KeySchemaElement("Id", KeyType.HASH) },
                AttributeDefinitions = new List<AttributeDefinition> { new AttributeDefinition("Id", ScalarAttributeType.S) },
                BillingMode = BillingMode.PAY_PER_REQUEST,
            });
            // The table appearing in the client's own listing shows that the client both creates
            // and reads on the same server.
            Assert.Contains(table, (await client.ListTablesAsync()).TableNames);
        }
    }
}

/*
 * Builds Amazon S3 clients for a content store, trying credential sources in order. CreateS3Client
 * first tries a named profile through TryCreateProfileClient, which searches the default shared
 * credentials file and then the service-profile file. It then falls back to an access key when
 * both Username and Password are set, and otherwise to credentials the SDK finds on the machine.
 * GetRegion picks the region for every path. Each client uses Settings.S3ClientTimeout, and one
 * stateless instance is shared through Instance.
 */
using System;

using Talmevel.Cloud.Common.ComputeEnvironment;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Settings;
using Talmevel.Log.Application;
using Talmevel.Common;
using Amazon.S3;
using Amazon.Runtime.CredentialManagement;
using Amazon;
using AWSCredentials = Amazon.Runtime.AWSCredentials;

namespace Talmevel.Storage.S3
{
    public class S3ClientHelpers
    {
        // This is only for dev boxes and isn't used in production
        public static readonly string DevBoxServiceCredsFile = @"c:\Windows\ServiceProfiles\NetworkService\.aws\credentials";

        /// <summary>
        /// The default Lazy&lt;T&gt; mode runs the factory once even under concurrent first access.
        /// </summary>
        private static Lazy<S3ClientHelpers> LazyInstance { get; } = new Lazy<S3ClientHelpers>(() =>
        {
            return new S3ClientHelpers();
        });

        public static S3ClientHelpers Instance => LazyInstance.Value;

        /// <summary>
        /// Creates a fresh client per call, which the caller must dispose.
        /// </summary>
        public AmazonS3Client CreateS3Client(ContentStoreArguments contentStoreArgs)
        {
            AmazonS3Client s3Client;
            // A profile that is named but unusable does not fail creation; after logging, the call
            // continues with the key or machine paths.
            if (contentStoreArgs != null && !string.IsNullOrEmpty(contentStoreArgs.Profile))
            {
                if (TryCreateProfileClient(contentStoreArgs, out s3Client))
                {
                    return s3Client;
                }
            }

            // Both values must be non-empty. For example, a Password without a Username selects
            // machine credentials.
            if (string.IsNullOrEmpty(contentStoreArgs.Username) || string.IsNullOrEmpty(contentStoreArgs.Password))
            {
                s3Client = CreateMachineCredsClient(contentStoreArgs);
            }
            else
            {
                s3Client = CreateAccessKeyClient(contentStoreArgs.Username, contentStoreArgs.Password, contentStoreArgs);
            }

            return s3Client;
        }

        /// <summary>
        /// Gets the AWS S3 region, based on the provided body and secondary regions.
        /// </summary>
        /// <param name="contentStoreArgs">The Content Store Args.</param>
        /// <param name="profileRegion">The configured profile default region, if present.</param>
        /// <returns>The appropriate region, never null.</returns>
        private RegionEndpoint GetRegion(ContentStoreArguments contentStoreArgs, string profileRegion = null)
        {
            // The order is the arguments' Region, then the profile region, then instance metadata,
            // then the fallback setting. Whitespace-only values are skipped at each step.
            var requestRegion = string.Empty;
            if (contentStoreArgs != null && !string.IsNullOrWhiteSpace(contentStoreArgs.Region))
            {
                requestRegion = contentStoreArgs.Region;
            }

            if (string.IsNullOrWhiteSpace(requestRegion) && !string.IsNullOrWhiteSpace(profileRegion))
            {
                requestRegion = profileRegion;
            }

            if (string.IsNullOrWhiteSpace(requestRegion))
            {
                // Used only when neither the arguments nor the profile supplied a region.
                requestRegion = InstanceMetadata.Region;
            }

            if (string.IsNullOrWhiteSpace(requestRegion))
            {
                requestRegion = SettingsProvider<Cloud.Common.Settings>.Default.FallbackAmazonRegionEndpoint;

                // Logged only on the final fallback, so an unexpected default region shows up in
                // logs.
                ApplicationLogger.LogSafe(EventDefinition.S3ClientHelpers_RegionFallback);
            }

            return RegionEndpoint.GetBySystemName(requestRegion);
        }

        /// <summary>
        /// On success, outputs a client built from the profile's credentials and returns true. When
        /// neither file holds a usable profile, it logs the name and returns false with a null
        /// client.
        /// </summary>
        private bool TryCreateProfileClient(ContentStoreArguments contentStoreArgs, out AmazonS3Client s3Client)
        {
            var foundExpectedProfile = true;
            var profileToUse = default(CredentialProfile);
            var profileSourceToUse = default(ICredentialProfileSource);

            ChkArg.IsNotNull(contentStoreArgs, nameof(contentStoreArgs));
            ChkArg.IsNotNullOrEmpty(contentStoreArgs.Profile, nameof(contentStoreArgs.Profile));

            // The parameterless constructor targets the SDK's default shared credentials file for
            // the current user.
            var profileSource = new SharedCredentialsFile();
            if (profileSource != null)
            {
                if (profileSource.TryGetProfile(contentStoreArgs.Profile, out CredentialProfile tempProfileToUse))
                {
                    // Profiles that cannot create credentials are skipped, leaving the second file
                    // to be tried.
                    if (tempProfileToUse.CanCreateAWSCredentials)
                    {
                        profileToUse = tempProfileToUse;
                        profileSourceToUse = profileSource;
                    }
                }
            }

            // The second file is checked only if the first produced no usable profile, so the
            // default file takes priority.
            if (profileToUse == null)
            {
                var devBoxAwsCredsFile = new SharedCredentialsFile(DevBoxServiceCredsFile);
                if (devBoxAwsCredsFile != null)
                {
                    if (devBoxAwsCredsFile.TryGetProfile(contentStoreArgs.Profile, out CredentialProfile tempProfileToUse))
                    {
                        if (tempProfileToUse.CanCreateAWSCredentials)
                        {
                            profileToUse = tempProfileToUse;
                            profileSourceToUse = devBoxAwsCredsFile;
                        }
                    }
                }
            }

            if (profileToUse != null)
            {
                ChkExpect.IsNotNull(profileSourceToUse, nameof(profileSourceToUse));
                // Resolving against the profile's own source lets profiles that reference other
                // profiles find them in the same file.
                var credentials = AWSCredentialsFactory.GetAWSCredentials(profileToUse, profileSourceToUse);
                // The profile region is only the second choice after an explicit Region in the
                // arguments.
                var region = this.GetRegion(contentStoreArgs, profileToUse?.Region?.SystemName ?? string.Empty);
                s3Client = new AmazonS3Client(
                    credentials: credentials,
                    clientConfig: new AmazonS3Config
                    {
                        RegionEndpoint = region,
                        Timeout = SettingsProvider<Settings>.Default.S3ClientTimeout,
                    });
                foundExpectedProfile = true;
            }
            else
            {
                s3Client = null;
                foundExpectedProfile = false;
                ApplicationLogger.LogSafe(EventDefinition.S3ClientHelpers_ProfileNotFound, contentStoreArgs.Profile);
            }

            return foundExpectedProfile;
        }

        private AmazonS3Client CreateMachineCredsClient(ContentStoreArguments contentStoreArgs)
        {
            // Without explicit credentials, the SDK's default credential chain supplies them.
            return new AmazonS3Client(config: new AmazonS3Config
            {
                RegionEndpoint = this.GetRegion(contentStoreArgs),
                Timeout = SettingsProvider<Settings>.Default.S3ClientTimeout,
            });
        }

        private AmazonS3Client CreateAccessKeyClient(string accessKey, string secretKey, ContentStoreArguments contentStoreArgs)
        {
            // Username and Password are passed as the access key ID and secret access key.
            return new AmazonS3Client(awsAccessKeyId: accessKey,
                                      awsSecretAccessKey: secretKey,
                                      clientConfig:new AmazonS3Config
                                      {
                                          RegionEndpoint = this.GetRegion(contentStoreArgs),
                                          Timeout = SettingsProvider<Settings>.Default.S3ClientTimeout,
                                      });
        }
    }
}

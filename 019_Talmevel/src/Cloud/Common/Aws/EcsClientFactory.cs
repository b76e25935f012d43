/*
 * Builds an ECS client for the instance's own region and uses the current machine's credentials
 * when none are passed. The region is resolved before the credentials, so a failed metadata lookup
 * throws before the default credentials are chosen. Failures are logged and rethrown, and the
 * non-null check runs only after the try block.
 */
using System;

using Amazon;
using Amazon.ECS;
using Amazon.Runtime;

using Talmevel.Common;
using Talmevel.Aws;
using Talmevel.Log.Application;

namespace Talmevel.Cloud.Common.Aws
{
    public class EcsClientFactory
    {
        public static IAmazonECS Create(AWSCredentials credentials = null)
        {
            IAmazonECS client = null;

            try
            {
                RegionEndpoint regionEndpoint = RegionEndpoint.GetBySystemName(ComputeEnvironment.InstanceMetadata.Region);
                if (credentials == null)
                {
                    credentials = AwsHelpers.GetAWSCredentialsFromCurrentMachine();
                }

                client = new AmazonECSClient(credentials, regionEndpoint);
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.EcsClientFactory_Create_Failed, credentials?.ToString(), ex);
                throw;
            }
            ChkExpect.IsNotNull(client, nameof(client));
            return client;
        }

    }
}

/*
 * Builds an EC2 client for the instance's own region and uses the machine's credentials when none
 * are passed. Any failure during construction is logged along with the credential object's text
 * and then rethrown unchanged, whereas DynamoDbHelpers.CreateClient returns null in that case.
 */
using Amazon;
using Amazon.EC2;
using Amazon.Runtime;
using Talmevel.Common;
using Talmevel.Aws;
using Talmevel.Log.Application;
using System;

namespace Talmevel.Cloud.Common.Aws
{
    public class Ec2ClientFactory
    {

        public static IAmazonEC2 Create(AWSCredentials credentials = null)
        {
            try
            {
                if (credentials == null)
                {
                    credentials = AwsHelpers.GetAWSCredentialsFromCurrentMachine();
                }
                RegionEndpoint regionEndpoint = RegionEndpoint.GetBySystemName(ComputeEnvironment.InstanceMetadata.Region);
                IAmazonEC2 client = new AmazonEC2Client(credentials, regionEndpoint);
                ChkExpect.IsNotNull(client, nameof(client));
                return client;
            }
            catch(Exception ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.Ec2ClientFactory_Create_Failed, credentials?.ToString(), ex);
                throw;
            }
        }
    }
}

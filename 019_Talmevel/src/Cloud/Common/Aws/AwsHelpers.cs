using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Amazon;
using Amazon.AutoScaling;
using Amazon.AutoScaling.Model;
using Amazon.EC2;
using Amazon.EC2.Model;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;

using Talmevel.Common;
using Talmevel.Log.Application;

namespace Talmevel.Cloud.Common.Aws
{
    public static class AwsHelpers
    {
        /// <summary>
        /// Given the unique details of an AWS EC2 instance, return the value of the specific tag requested
        /// or throw an exception if it cannot be determined.
        /// </summary>
        public static string GetTagFromInstance(AWSCredentials credentials, string region, string instanceID, string tagName)
        {
            // Build up the set of details about the instance we will query the AWS SDK for
            DescribeInstancesRequest instancesRequest = new DescribeInstancesRequest { InstanceIds = new List<string> { instanceID } };
            // The client is not disposed here.
            AmazonEC2Client ec2client = new AmazonEC2Client(credentials, RegionEndpoint.GetBySystemName(region));
            
            // Perform the AWS SDK Query synchronously (as this is not an asynchronous method)
            DescribeInstancesResponse response = AsyncHelper.RunSync(() => ec2client.DescribeInstancesAsync(instancesRequest));

            // Only the first reservation's first instance is searched; tag keys match
            // case-insensitively.
            if (response?.Reservations.Any() == true)
            {
                Instance ec2Instance = response.Reservations.First().Instances.FirstOrDefault();
                if (ec2Instance != null)
                {
                    foreach (Tag metaTag in ec2Instance.Tags)
                    {
                        if (metaTag.Key.Equals(tagName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Return when we have found the tag we are looking for
                            return metaTag.Value;
                        }
                    }
                }
            }

            // Thrown both when the instance is not found and when the tag is missing.
            throw new KeyNotFoundException(tagName + " not found on instance: $" + instanceID);
        }

        /// <summary>
        /// Get the tags on an EC2 instance, given the instanceID and credentials required
        /// </summary>
        /// <param name="credentials">AWSCredentials required to get the information</param>
        /// <param name="instanceID">The instance we want to get tags of</param>
        /// <param name="tagNames">The names of the tags we want to get information about</param>
        /// <returns>The tags and their values, in a dictionary</returns>
        public static async Task<Dictionary<string, string>> GetTagsFromInstanceAsync(AWSCredentials credentials, string instanceID, IEnumerable<string> tagNames)
        {
            // Uses the client's default region resolution, not an explicit region.
            return await GetTagsFromInstanceAsync(new AmazonEC2Client(credentials), instanceID, tagNames).ConfigureAwait(false);
        }

        /// <summary>
        /// Get the tags on an EC2 instance, given the instanceID and the EC2 client to make the necessary requests
        /// </summary>
        /// <returns>The tags and their values, in a dictionary</returns>
        public static async Task<Dictionary<string, string>> GetTagsFromInstanceAsync(AmazonEC2Client ec2Client, string instanceID, IEnumerable<string> tagNames)
        {
            // Both filters apply together: tags on this resource whose key is in tagNames.
            DescribeTagsRequest describeTagsRequest = new DescribeTagsRequest
            {
                Filters = new List<Filter> 
                { 
                    new Filter()
                    {
                        // An empty tagNames list gives a key filter with no values, so results
                        // depend on the service's handling of that.
                        Name = "resource-id",
                        Values = new List<string> { instanceID }
                    },
                    new Filter()
                    {
                        Name = "key",
                        Values = new List<string>(tagNames)
                    }
                }
            };
            DescribeTagsResponse response = await ec2Client.DescribeTagsAsync(describeTagsRequest).ConfigureAwait(false);
            var dict = new Dictionary<string, string>();
            // With no tags the dictionary is empty, never null; a repeated key would throw on Add.
            if (response?.Tags.Any() == true)
            {
                foreach (var tag in response.Tags)
                {
                    dict.Add(tag.Key, tag.Value);
                }
            }
            return dict;
        }
        
        /// <summary>
        /// Gets the security credential of the IAM Role for the current instance from its instance profile
        /// If credentials cannot be found or an error occurs, returns null
        /// </summary>
        public static SecurityCredential GetSecurityCredential()
        {
            // Any failure, including no instance profile, is logged and returns null.
            SecurityCredential ret = null;
            try
            {
                
                AWSCredentials credentials = new InstanceProfileAWSCredentials();
                if (credentials != null)
                {
                    ImmutableCredentials creds = credentials.GetCredentials();
                    ret = new SecurityCredential(creds.AccessKey, creds.SecretKey, creds.Token);
                }
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.Recorder_FailedToGetSecurityCredential , ex);
            }
            return ret;
        }

        public static AWSCredentials GetAWSCredentialsFromCurrentMachine()
        {
            AWSCredentials awsCredentials;
            // Hosted machines use the instance profile; others use a locally stored profile.
            if (Settings.Default.IsTalmevelHosted)
            {
                awsCredentials = new InstanceProfileAWSCredentials();
            }
            else
            {
                awsCredentials = new StoredProfileAWSCredentials();
            }
            return awsCredentials;
        }

        #region Instance Termination Helpers

        public static bool ScaleInInstance(AWSCredentials credentials, string region, string instanceId, bool shouldDecrementCapacity)
        {
            TerminateInstanceInAutoScalingGroupResponse response = TerminateInstanceInAutoScalingGroup(credentials, region, instanceId, shouldDecrementCapacity);
            // Any 2xx status counts as success, e.g. 200 / 100 = 2.
            bool isSuccess = ((int)response.HttpStatusCode / 100) == 2;

            if (!isSuccess)
            {
                // This reads the response's Activity, which is assumed to be present.
                ApplicationLogger.LogSafe(EventDefinition.AWS_ScaleInInstance_Error, instanceId, region, response.HttpStatusCode, response.Activity.StatusMessage);
            }
            
            return isSuccess;
        }

        private static TerminateInstanceInAutoScalingGroupResponse TerminateInstanceInAutoScalingGroup(AWSCredentials credentials, string region, string instanceId, bool shouldDecrementCapacity)
        {
            // The client is disposed once the synchronous call returns.
            using (AmazonAutoScalingClient autoScalingClient = new AmazonAutoScalingClient(credentials, RegionEndpoint.GetBySystemName(region)))
            {
                return AsyncHelper.RunSync(() => autoScalingClient.TerminateInstanceInAutoScalingGroupAsync(
                        new TerminateInstanceInAutoScalingGroupRequest
                        {
                            InstanceId = instanceId,
                            ShouldDecrementDesiredCapacity = shouldDecrementCapacity
                        }));
            }
        }
        #endregion


        /// <summary>
        /// Computed once per process, so later changes to test metadata are not seen.
        /// </summary>
        private static readonly Lazy<bool> LazyIsTalmevelCloudInstance = new Lazy<bool>(() =>
        {
            return ComputeEnvironment.InstanceMetadata.ComputeEnvironmentType == ComputeEnvironmentType.Aws;
        });

        /// <summary>
        ///  Indicates if we are running on a Talmevel AWS EC2 instance.
        ///  Will return false for both our deployed service and for something like and office desktop computer
        /// </summary>
        public static bool IsTalmevelCloudInstance
        {
            get { return LazyIsTalmevelCloudInstance.Value; }
        }

        /// <summary>
        /// Extension method that pages through every object under the prefix, following
        /// continuation tokens until the listing is no longer truncated.
        /// </summary>
        public static async Task<S3ObjectSet> GetObjectsAsync(this IAmazonS3 s3Client, string bucketName, string prefix, System.Threading.CancellationToken token)
        {
            S3ObjectSet result = new S3ObjectSet();

            string continuationToken = null;
            ListObjectsV2Response response;
            do
            {
                ListObjectsV2Request listRequest = new ListObjectsV2Request
                {
                    BucketName = bucketName,
                    Prefix = prefix,
                    ContinuationToken = continuationToken
                };
                response = await s3Client.ListObjectsV2Async(listRequest, token).ConfigureAwait(false);
                // Pages are appended in the order they come back, so results hold every page.
                result.AddRange(response.S3Objects);
                continuationToken = response.NextContinuationToken;

            }
            while (response.IsTruncated);
            return result;
        }
    }
}

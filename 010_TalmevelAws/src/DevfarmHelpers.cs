namespace Talmevel.Aws
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Amazon;
    using Amazon.Runtime;
    using Talmevel.Common;
    using Talmevel.Log.Application;

    /// <summary>
    /// Helper functions for AWS
    /// </summary>
    public static class AwsHelpers
    {
        /// <summary>
        /// Given an AWS securityCredential object, an instance ID and tag name this method returns the
        /// value of that tag on that instance. If the tag can't be found it raises an exception.
        /// </summary>
        /// <param name="credentials">AWS security credentials (either a role or user credentials)</param>
        /// <param name="region">The region of the instance</param>
        /// <param name="instanceID">The ID of the instance that we wish to query</param>
        /// <param name="tagName">The name of the tag to retrieve</param>
        /// <returns>The value of the tag.</returns>
        /// <exception cref="KeyNotFoundException">Will throw if the tag was is not able to be fetched.</exception>
        public static string GetTagFromInstance(AWSCredentials credentials, string region, string instanceID, string tagName)
        {
            var request = new Amazon.EC2.Model.DescribeInstancesRequest()
            {
                InstanceIds = new System.Collections.Generic.List<string>() { instanceID }
            };
            var client = new Amazon.EC2.AmazonEC2Client(credentials, Amazon.RegionEndpoint.GetBySystemName(region));
            var r = AsyncHelper.RunSync(() => client.DescribeInstancesAsync(request));
            // Only the first instance of the first reservation is inspected. That matches the
            // single instance ID in the request.
            if( r != null && r.Reservations?.Any() == true && r.Reservations.First().Instances?.Any() == true )
            {
                foreach( var tag in r.Reservations.First().Instances.First().Tags ?? new List<Amazon.EC2.Model.Tag>() )
                {
                    // Tag names are matched without regard to case, and the first matching tag
                    // wins.
                    if( tag.Key.Equals(tagName, StringComparison.InvariantCultureIgnoreCase) )
                    {
                        return tag.Value;
                    }
                }

            }

            // This exception is thrown both when the instance is not found and when it has no such
            // tag.
            throw new KeyNotFoundException(tagName + " not found on instance: " + instanceID);
        }

        /// <summary>
        /// Given an AWS securityCredentials object, an instance ID and tag name this method returns the
        /// value of that tag on that instance. If the tag can't be found it raises an exception.
        /// </summary>
        /// <param name="credentials">AWS security credentials (either a role or user credentials)</param>
        /// <param name="instanceID">The ID of the instance that we wish to query</param>
        /// <param name="tagNames">The names of the tag to retrieve</param>
        /// <returns>A dictionary of name -> value mappings of tags and their values. </returns>
        public static async Task<Dictionary<string, string>> GetTagsFromInstanceAsync(AWSCredentials credentials, string instanceID, IEnumerable<string> tagNames)
        {
            // The client is built without an explicit region, so the SDK's default region
            // resolution decides where the query goes.
            return await GetTagsFromInstanceAsync(new Amazon.EC2.AmazonEC2Client(credentials), instanceID, tagNames).ConfigureAwait(false);
        }

        /// <summary>
        /// Given an Amazon EC2 client, an instance ID and tag name this method returns the
        /// value of that tag on that instance. If the tag can't be found it raises an exception.
        /// </summary>
        /// <param name="ec2Client">An Amazon EC2 client</param>
        /// <param name="instanceID">The ID of the instance that we wish to query</param>
        /// <param name="tagNames">The name of the tag to retrieve</param>
        /// <returns>A dictionary of the values for the tags.</returns>
        public static async Task<Dictionary<string, string>> GetTagsFromInstanceAsync(Amazon.EC2.AmazonEC2Client ec2Client, string instanceID, IEnumerable<string> tagNames)
        {
            var filterByResource = new Amazon.EC2.Model.Filter() { Name = "resource-id", Values = new List<string>() { instanceID } };
            // Filter values within one filter are ORed, while separate filters are ANDed. The
            // result is therefore the tags on this one resource whose key is any of the requested
            // names.
            var filterByTags = new Amazon.EC2.Model.Filter() { Name = "key", Values = new List<string>(tagNames) };

            var request = new Amazon.EC2.Model.DescribeTagsRequest() { Filters = new List<Amazon.EC2.Model.Filter>() { filterByResource, filterByTags } };
            var response = await ec2Client.DescribeTagsAsync(request).ConfigureAwait(false);

            Dictionary<string, string> returnValue = new Dictionary<string, string>();

            // Requested tags that are missing are simply absent from the dictionary, and this
            // method never throws for them. Callers must check for each key themselves.
            if( response != null && response.Tags?.Any() == true )
            {
                foreach( var tag in response.Tags )
                {
                    // Add throws if a key repeats. Each key appears only once per resource, so the
                    // filter to a single resource keeps keys unique.
                    returnValue.Add(tag.Key, tag.Value);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gets security credentials for the local vm
        /// </summary>
        /// <returns>Security credentials. Will return null if for some reason we weren't able to fetch the data</returns>
        public static SecurityCredential GetSecurityCredential()
        {
            SecurityCredential credential = null;
            try
            {
                var instanceProfileAWSCredentials = new Amazon.Runtime.InstanceProfileAWSCredentials();
                if( instanceProfileAWSCredentials != null )
                {
                    var immutableCredentials = instanceProfileAWSCredentials.GetCredentials();
                    credential = new SecurityCredential(immutableCredentials.AccessKey, immutableCredentials.SecretKey, immutableCredentials.Token);
                }
            }
            catch( Exception e )
            {
                // Every failure, including having no instance profile, is logged and turns into a
                // null return instead of an exception.
                Talmevel.Log.Application.ApplicationLogger.LogSafe(Talmevel.Log.Application.EventDefinition.Recorder_FailedToGetSecurityCredential, e);
            }
            return credential;
        }

        /// <summary>
        /// Gets AWS credentials from the currently running machine, handling difference between Talmevel Hosted Cloud vs PEC.
        /// </summary>
        /// <returns>AWS Credentials for the current machine.</returns>
        public static AWSCredentials GetAWSCredentialsFromCurrentMachine()
        {
            AWSCredentials credentials;
            // Hosted machines use the instance profile role. Other machines use a locally stored
            // credentials profile.
            if( Talmevel.Settings.SettingsProvider<Cloud.Common.Settings>.Default.IsTalmevelHosted )
            {
                credentials = new InstanceProfileAWSCredentials();
            }
            else
            {
                // The SDK's stored profile, as the removed StoredProfileAWSCredentials read it.
                var profileName = string.IsNullOrEmpty(AWSConfigs.AWSProfileName) ? "default" : AWSConfigs.AWSProfileName;
                credentials = new Amazon.Runtime.CredentialManagement.CredentialProfileStoreChain(AWSConfigs.AWSProfilesLocation).TryGetAWSCredentials(profileName, out var stored)
                    ? stored : throw new AmazonClientException("No stored AWS credential profile named " + profileName + ".");
            }

            return credentials;
        }

        /// <summary>
        /// Terminate an EC2 instance, with part of an AutoScaling Group or not.
        /// </summary>
        /// <param name="credentials">AWS credentials for the currently running machine.</param>
        /// <param name="region">Region in which instance resides.</param>
        /// <param name="instanceId">InstanceId of the instance to terminate.</param>
        /// <param name="shouldDecrementCapacity">Flag indicating whether or not terminate operation should decrement the size of any autoscaling groups that this instance is a part of; if this this instance is not part of an AutoScaling Group, then this parameter has no impact.</param>
        /// <returns>True if request was queued successfully, False otherwise.</returns>
        public static bool ScaleInInstance(AWSCredentials credentials, string region, string instanceId, bool shouldDecrementCapacity)
        {
            var response = TerminateInstanceInAutoScalingGroup(credentials, region, instanceId, shouldDecrementCapacity);

            // Any 2xx status counts as success, so 200 and 204 both pass, while 3xx, 4xx and 5xx
            // do not.
            bool isResponseSuccess = ((int)response.HttpStatusCode) / 100 == 2;

            if( !isResponseSuccess )
            {
                // The log reads the activity's status message, so this line assumes the response
                // carries an Activity even on a non-2xx status.
                ApplicationLogger.LogSafe(EventDefinition.AWS_ScaleInInstance_Error, instanceId, region, response.HttpStatusCode, response.Activity.StatusMessage);
            }

            return isResponseSuccess;
        }

        /// <summary>
        /// Helper method to determine if we are running in Talmevel Cloud
        /// </summary>
        public static bool IsTalmevelCloudInstance
        {
            get
            {
                return LazyIsTalmevelCloudInstance.Value;
            }
        }

        /// <summary>
        /// Gets every nested S3 object for the specified Bucket and Prefix
        /// </summary>
        /// <param name="s3Client">The S3 client created with the appropriate credentials</param>
        /// <param name="bucketName">The bucket name</param>
        /// <param name="prefix">The prefix in the path to the given objects</param>
        /// <param name="token">A cancellation token in case you don't wish to know the result</param>
        /// <returns>Set of object names, including their size</returns>
        public static async Task<S3ObjectSet> GetObjectsAsync(this Amazon.S3.IAmazonS3 s3Client, string bucketName, string prefix, CancellationToken token)
        {
            var result = new S3ObjectSet();
            string continuationToken = null;
            Amazon.S3.Model.ListObjectsV2Response r;
            do
            {
                var request = new Amazon.S3.Model.ListObjectsV2Request()
                {
                    BucketName = bucketName,
                    Prefix = prefix,
                    ContinuationToken = continuationToken
                };
                r = await s3Client.ListObjectsV2Async(request, token).ConfigureAwait(false);
                // Keys that differ only in case collapse into a single entry here, so Count can be
                // lower than the number of objects listed.
                result.AddRange(r.S3Objects ?? new List<Amazon.S3.Model.S3Object>());
                // Each listing page is capped by the service, so pages are requested until
                // IsTruncated is false. Each request passes on the token from the previous
                // response. The first request sends a null token, which starts from the beginning
                // of the prefix.
                continuationToken = r.NextContinuationToken;
            } while( r.IsTruncated == true );

            return result;
        }

        /// <summary>
        /// Given an authorized Amazon Web Services account (via Credentials and region), terminate an EC2 instance, with part of an AutoScaling Group or not.
        /// </summary>
        /// <param name="credentials">Amazon Web Services account credentials.</param>
        /// <param name="region">Region in which to terminate instance with.</param>
        /// <param name="instanceId">InstanceId of the instance to terminate.</param>
        /// <param name="shouldDecrementCapacity">Flag indicating whether or not terminate operation should decrement the size of any autoscaling groups that this instance is a part of; if this this instance is not part of an AutoScaling Group, then this parameter has no impact.</param>
        /// <returns>Response indicating result of action.</returns>
        private static Amazon.AutoScaling.Model.TerminateInstanceInAutoScalingGroupResponse TerminateInstanceInAutoScalingGroup(AWSCredentials credentials, string region, string instanceId, bool shouldDecrementCapacity)
        {
            // The client is disposed only after RunSync returns, because the call is waited on
            // synchronously inside the using block.
            using( var autoScalingClient = new Amazon.AutoScaling.AmazonAutoScalingClient(credentials, Amazon.RegionEndpoint.GetBySystemName(region)) )
            {
                return AsyncHelper.RunSync(() => autoScalingClient.TerminateInstanceInAutoScalingGroupAsync(new Amazon.AutoScaling.Model.TerminateInstanceInAutoScalingGroupRequest()
                {
                    InstanceId = instanceId,
                    ShouldDecrementDesiredCapacity = shouldDecrementCapacity
                }));
            }
        }

        /// <summary>
        /// Lazy implementation to determine if we are running in Talmevel Cloud
        /// </summary>
        private static Lazy<bool> LazyIsTalmevelCloudInstance { get; } = new Lazy<bool>(() => Cloud.Common.ComputeEnvironment.InstanceMetadata.ComputeEnvironmentType == Cloud.Common.ComputeEnvironmentType.Aws);
    }

    /// <summary>
    /// Represents a single object from S3, where buckets are split up between folders, where the Key is a file name, and report the size.
    /// </summary>
    public readonly struct S3ObjectName : IComparable<S3ObjectName>, IEquatable<S3ObjectName>
    {
        /// <summary>
        /// The directory comprising the bucket-relative path for this object
        /// </summary>
        public readonly Microsoft.Extensions.Primitives.StringSegment DirectoryName;

        /// <summary>
        /// The file name at the end of the bucket-relative path for this object
        /// </summary>
        public readonly string FileName;

        /// <summary>
        /// The reported size of this object in S3.
        /// </summary>
        public readonly long Size;

        /// <summary>
        /// Initializes a new instance of the <see cref="S3ObjectName"/> struct.
        /// </summary>
        /// <param name="directoryName">The directory portion of the S3 object's key</param>
        /// <param name="fileName">The file portion of the S3 object's key</param>
        /// <param name="size">The size of the S3 object</param>
        public S3ObjectName(Microsoft.Extensions.Primitives.StringSegment directoryName, string fileName, long size)
        {
            this.DirectoryName = directoryName;
            this.FileName = fileName;
            this.Size = size;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if( obj is S3ObjectName r )
            {
                return this.Equals(r);
            }
            return false;
        }

        /// <inheritdoc />
        public bool Equals(S3ObjectName other) =>
            this.DirectoryName.Equals(other.DirectoryName, StringComparison.OrdinalIgnoreCase) &&
            this.FileName.Equals(other.FileName, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Indicates whether both instances are equal
        /// </summary>
        /// <param name="lhs">The value passed on the left of the equality operator</param>
        /// <param name="rhs">The value passed on the right of the equality operator</param>
        /// <returns>True if the objects are considered equal, false otherwise</returns>
        public static bool operator ==(S3ObjectName lhs, S3ObjectName rhs) => lhs.Equals(rhs);

        /// <summary>
        /// Indicates whether both instances are not equal
        /// </summary>
        /// <param name="lhs">The value passed on the left of the inequality operator</param>
        /// <param name="rhs">The value passed on the right of the inequality operator</param>
        /// <returns>True if the objects are considered not equal, false otherwise</returns>
        public static bool operator !=(S3ObjectName lhs, S3ObjectName rhs) => !lhs.Equals(rhs);

        /// <inheritdoc />
        public int CompareTo(S3ObjectName other)
        {
            // Objects are ordered by directory first and then by file name, both ignoring case,
            // which groups every directory's files together. GetDirectory relies on this order for
            // its range view. Size takes no part in ordering or equality, so two keys that differ
            // only in case count as one object, and SortedSet keeps only the first one added.
            var r = Microsoft.Extensions.Primitives.StringSegment.Compare(this.DirectoryName, other.DirectoryName, StringComparison.OrdinalIgnoreCase);
            if( r == 0 ) r = string.Compare(this.FileName, other.FileName, StringComparison.OrdinalIgnoreCase);
            return r;
        }
    }

    /// <summary>
    /// Stores an inventory of all objects contained within a given bucket in S3 which had been retrieved using <see cref="AwsHelpers.GetObjectsAsync"/>
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Count = {Count}")]
    public sealed class S3ObjectSet : IEnumerable<S3ObjectName>
    {
        /// <summary>
        /// A sorted view of each of the objects in this set, which means that the enumerator from this set is also sorted based on the same criteria
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        private readonly SortedSet<S3ObjectName> innerSet = new SortedSet<S3ObjectName>();

        /// <summary>
        /// A secondary lookup table for the distinct set of directory names so we can avoid double-adding the directory names
        /// </summary>
        /// <remarks>
        /// Presumably this would normally be using a Trie or something, but by doing some string mangling we can get this structure to find existing directory strings efficiently
        /// </remarks>
        private readonly HashSet<Microsoft.Extensions.Primitives.StringSegment> directoryNames = new HashSet<Microsoft.Extensions.Primitives.StringSegment>();

        /// <summary>
        /// Initializes a new instance of the <see cref="S3ObjectSet"/> class
        /// </summary>
        /// <param name="objectNames">The set of object names exposed by the set</param>
        /// <param name="directoryNames">The set of directory names exposed by the set</param>
        private S3ObjectSet(SortedSet<S3ObjectName> objectNames, HashSet<Microsoft.Extensions.Primitives.StringSegment> directoryNames)
        {
            this.innerSet = objectNames;
            this.directoryNames = directoryNames;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="S3ObjectSet"/> class
        /// </summary>
        public S3ObjectSet()
        {
        }

        /// <summary>
        /// Adds a given object from S3 to this set
        /// </summary>
        /// <param name="s3Object">The S3 object</param>
        public void Add(Amazon.S3.Model.S3Object s3Object)
        {
            var objectName = this.ConvertToObjectName(s3Object.Key, s3Object.Size ?? 0);
            var directoryPart = objectName.DirectoryName;
            // The directory segment is recorded before the object is inserted, so that later keys
            // in the same directory can reuse it in ConvertToObjectName.
            this.directoryNames.Add(directoryPart);
            this.innerSet.Add(new S3ObjectName(directoryPart, objectName.FileName, objectName.Size));
        }

        /// <summary>
        /// Gets the number of items in this set
        /// </summary>
        public int Count => this.innerSet.Count;

        /// <summary>
        /// Gets an item from this set based on its full key semantics ("directory/file")
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>The object name</returns>
        /// <remarks>
        /// In the future, if performance is needed, then this class can simply get the sub-set which refers to only the contained directory portion of <paramref name="key"/> and do the search only over these results
        /// </remarks>
        public S3ObjectName this[string key] => this.innerSet.FirstOrDefault(r => r.Equals(this.ConvertToObjectName(key, 0)));

        /// <summary>
        /// Gets a sub-set of the objects within this object set which pertain to a given directory (inclusive)
        /// </summary>
        /// <param name="path">The directory path to filter against</param>
        /// <returns>A subset of the objects within this object set</returns>
        public S3ObjectSet GetDirectory(string path)
        {
            // The upper bound appends the highest UTF-16 code unit, so the view spans every
            // directory that starts with path; for "a/b/" it covers "a/b/" and "a/b/c/" but not
            // "a/c/". The lower bound has an empty file name, which sorts before any file in the
            // directory itself. The directory lookup table is copied rather than filtered, so the
            // subset still shares directory segments with the parent set.
            return new S3ObjectSet(this.innerSet.GetViewBetween(new S3ObjectName(path, string.Empty, default), new S3ObjectName(path + "\uFFFF", string.Empty, default)), new HashSet<Microsoft.Extensions.Primitives.StringSegment>(this.directoryNames));
        }

        /// <summary>
        /// Determines whether or not a given object key exists within this object set
        /// </summary>
        /// <param name="key">The object key to search for</param>
        /// <returns>True if the set contains the object, false otherwise</returns>
        public bool ContainsKey(string key) => this.TryGetValue(key, out _);

        /// <summary>
        /// Attempts to find an object name within this set by key and return its value if it were found
        /// </summary>
        /// <param name="key">The object key to search for</param>
        /// <param name="value">The resulting value which is populated only if the method returns true; otherwise, it is the default value</param>
        /// <returns>True if the object name can be found within the set; otherwise, false</returns>
        public bool TryGetValue(string key, out S3ObjectName value)
        {
            bool result = false;
            var s3ObjectName = this.ConvertToObjectName(key, 0L);
            if( innerSet.Contains(s3ObjectName) ) result = true;
            // The lookup is built with size 0, so the stored entry is fetched again to return its
            // real size. When nothing matches, value is the default struct, with a null FileName.
            value = innerSet.FirstOrDefault(r => r.Equals(s3ObjectName));
            return result;
        }

        /// <summary>
        /// Splits a full key into a directory part and a file part. The result has the same shape
        /// as the entries in the set, so lookups compare directory and file separately and ignore
        /// case.
        /// </summary>
        private S3ObjectName ConvertToObjectName(string key, long size)
        {
            // LastIndexOf returns -1 when the key has no slash, so the index becomes 0. The
            // directory is then empty and the whole key is the file name. For "a/b/c.mp4" the
            // index is 4, giving directory "a/b/" and file "c.mp4", and the directory keeps its
            // trailing slash.
            var indexOfFileName = key.LastIndexOf('/') + 1;
            var directoryName = new Microsoft.Extensions.Primitives.StringSegment(key, 0, indexOfFileName);
            // When an equal directory is already known, the stored segment is reused in place of
            // the new one. This way all objects in one directory point at the same underlying key
            // string, rather than each holding its own.
            if( directoryNames.Contains(directoryName) ) directoryName = directoryNames.FirstOrDefault(r => r.Equals(directoryName));
            return new S3ObjectName(directoryName, key.Substring(indexOfFileName), size);
        }

        /// <summary>
        /// Adds a range of S3 objects to this set
        /// </summary>
        /// <param name="enumerable">The S3 objects to add</param>
        public void AddRange(IEnumerable<Amazon.S3.Model.S3Object> enumerable)
        {
            foreach( var item in enumerable ) this.Add(item);
        }

        /// <summary>
        /// Gets an enumerator over all of the item names in this set
        /// </summary>
        /// <returns>The enumerator</returns>
        public IEnumerator<S3ObjectName> GetEnumerator() => this.innerSet.GetEnumerator();

        /// <summary>
        /// Gets an enumerator over all of the item names in this set
        /// </summary>
        /// <returns>The enumerator</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    /// <summary>
    /// Security credential wrapper
    /// </summary>
    public class SecurityCredential
    {
        /// <summary>
        /// Gets AWS Access Key
        /// </summary>
        public string AccessKey { get; }

        /// <summary>
        /// Gets AWS Secret Access Key
        /// </summary>
        public string SecretKey { get; }

        /// <summary>
        /// Gets AWS Session Token of temporary (role) credentials; null for an IAM User's keys
        /// </summary>
        public string Token { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityCredential"/> class
        /// </summary>
        /// <param name="accessKey">AWS ACCESS KEY ID Value for an IAM User with appropriate permissions to make AWS calls</param>
        /// <param name="secretKey">AWS SECRET ACCESS KEY Value for an IAM User with appropriate permissions to make AWS calls</param>
        /// <param name="token">AWS SESSION TOKEN Value that temporary (role) credentials are signed with</param>
        public SecurityCredential(string accessKey, string secretKey, string token = null)
        {
            this.AccessKey = accessKey;
            this.SecretKey = secretKey;
            this.Token = token;
        }
    }
}

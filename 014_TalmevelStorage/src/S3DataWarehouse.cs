using System;
using Talmevel.Common;
using Amazon.S3;
using Amazon.S3.Transfer;
using Amazon.Runtime;
using Amazon;
using System.IO;
using Talmevel.Cloud.Common.ComputeEnvironment;

namespace Talmevel.Storage
{
    /// <summary>
    /// The retention Warehouse is an S3 bucket where data can be stored for an extended
    /// period as backup for immediate storage.
    /// 
    /// In our code said retention warehouse is used primarily for recordings: once every remote destination 
    /// has acknowledged that it has copied the file to its destination, Pansync puts a copy into the retention
    /// warehouse before deleting it from scratch.
    ///
    /// To the extent that it's convenient, the S3DataWarehouse tries to map Talmevel filesystem semantics to the 
    /// S3 object store, certainly in the names of the methods in this class.
    /// </summary>
    public class S3DataWarehouse : IDataWarehouse
    {
        string bucketName;
        string keyPrefix;
        IAmazonS3 s3Client;

        /// <summary>
        /// Construct a new object representing the data warehouse.
        /// </summary>
        /// <param name="awsCredentials">The credentials used to access S3.</param>
        /// <param name="bucketName">The name of the S3 bucket (is't configurable to accommodate testing.)</param>
        /// <param name="keyPrefix">The S3 key to prepend, all uploads are beneath this key</param>
        public S3DataWarehouse(AWSCredentials awsCredentials, string bucketName, string keyPrefix)
        {
            // Empty names throw here, at construction, rather than at the first upload.
            ChkArg.IsNotNullOrEmpty(bucketName, "bucketName");
            ChkArg.IsNotNullOrEmpty(keyPrefix, "keyPrefix");

            this.bucketName = bucketName;
            this.keyPrefix = keyPrefix;

            // The region comes from InstanceMetadata.Region, not from settings. One client is
            // created and reused for every upload.
            s3Client = new AmazonS3Client(awsCredentials, RegionEndpoint.GetBySystemName(InstanceMetadata.Region));
        }

        /// <summary>
        /// Copy a file to the retention warehouse.
        /// </summary>
        /// <param name="folderName">For example, datacontent\libraryID\folder</param>
        /// <param name="fileName">For example, D:\SmoothStreaming\sessionX.pip</param>
        public void CopyFileToWarehouse(string folderName, string fileName)
        {
            ChkArg.IsNotNullOrEmpty(folderName, "folderName");
            ChkArg.IsNotNullOrEmpty(fileName, "fileName");

            // Remove the file's path to leave only the file name
            var justTheFileName = Path.GetFileName(fileName);

            // The key of an S3 object looks like "datawarehouse/datacontent/libraryID/folder/file"
            // Also, all object keys in S3 are supposed to be lower case.
            var key = string.Format("{0}/{1}/{2}", keyPrefix, folderName.Replace('\\', '/'), justTheFileName).ToLowerInvariant();

            var util = new TransferUtility(s3Client);
            var request = new TransferUtilityUploadRequest()
            {
                BucketName = bucketName.ToLowerInvariant(),
                Key = key,
                FilePath = fileName,
                CannedACL = S3CannedACL.Private
            };

            // Upload blocks until the transfer completes and throws if it fails.
            util.Upload(request);
        }
    }
}

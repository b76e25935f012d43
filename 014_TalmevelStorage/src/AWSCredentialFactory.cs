using Amazon;
using Talmevel.Storage.ContentStore.Common;
using System;
using System.Runtime.CompilerServices;

namespace Talmevel.Storage
{
    /// <summary>
    /// Factory for creating AWS credentials using configuration parameters
    /// </summary>
    public static class AWSCredentialFactory
    {

        /// <summary>
        /// Resets static members to initial condition. For unit tests.
        /// </summary>
        public static void Reset()
        {
	        // Both flags are static and shared by every caller in the process, so tests that set
	        // them must call this afterwards or later stores get the invalid keys.
	        Test_InvalidateAWSAccessKeyID = false;
	        Test_InvalidateAWSSecretAccessKey = false;
        }

        /// <summary>
        /// To be used by unit test code only.  Indicates whether it would be appropriate to inject an invalid Access Key ID.
        /// </summary>
        public static bool Test_InvalidateAWSAccessKeyID = false;

        /// <summary>
        /// To be used by unit test code only.  Indicates whether it would be appropriate to inject an invalid Secret Access Key.
        /// </summary>
        public static bool Test_InvalidateAWSSecretAccessKey = false;

        /// <summary>
        /// Gets the AWSAccessKeyID
        /// </summary>
        /// <param name="contentStoreArguments">Arguments for constructing AWS content store, including credentials</param>
        /// <returns>The Access Key ID</returns>
        public static string GetAWSAccessKeyID(ContentStoreArguments contentStoreArguments)
        {
            // Checked before the configured value is read, so a test flag always wins over
            // configuration and the empty-value warning is never logged while it is set.
            if (Test_InvalidateAWSAccessKeyID)
            {
                return "InvalidAWSAccessKeyID"; // This is going to be an invalid key unless specifically overridden using the Test parameters
            }
            // An empty or null Username is only logged, not rejected, and is still returned
            // unchanged to the caller.
            if (string.IsNullOrEmpty(contentStoreArguments.Username))
            {
                Log.Application.ApplicationLogger.Log(Log.Application.EventDefinition.Amazon_S3_EmptyContentStoreUsername, Array.Empty<object>());
            }
            return contentStoreArguments.Username;
        }

        /// <summary>
        /// Gets the AWSSecretAccessKey
        /// </summary>
        /// <param name="contentStoreArguments">Arguments for constructing AWS content store, including credentials</param>
        /// <returns>The Secret Access Key</returns>
        public static string GetAWSSecretAccessKey(ContentStoreArguments contentStoreArguments)
        {
            // Same precedence as the Access Key ID: the test flag is checked before configuration
            // is read.
            if (Test_InvalidateAWSSecretAccessKey)
            {
                return "InvalidAWSSecretAccessKey"; // This is going to be an invalid key unless specifically overridden using the Test parameters
            }
            // An empty or null Password is only logged and still returned, so the caller receives
            // it as is.
            if (string.IsNullOrEmpty(contentStoreArguments.Password))
            {
                Log.Application.ApplicationLogger.Log(Log.Application.EventDefinition.Amazon_S3_EmptyContentStorePassword, Array.Empty<object>());
            }
            return contentStoreArguments.Password;
        }
    }
}

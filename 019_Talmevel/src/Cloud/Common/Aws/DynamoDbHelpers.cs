/*
 * Provides DynamoDB access for the current instance: a lazily built client for the instance's own
 * region, and a table-name prefix taken from the instance's Environment tag. When values are not
 * given, CreateClient takes the region from ComputeEnvironment and the credentials from the
 * current machine. If construction fails, it logs and returns null instead of throwing, so
 * RegionalClient can hold null for the life of the process.
 */
using System;

using Amazon;
using Amazon.DynamoDBv2;
using Amazon.Runtime;

using Talmevel.Aws;
using Talmevel.Log.Application;


namespace Talmevel.Cloud.Common.Aws
{
    public static class DynamoDbHelpers
    {
        public static int MaxPutObjectCount { get; } = 25;

        /// <summary>
        /// An empty region makes CreateClient use the instance's region. A null result is cached by
        /// the Lazy like any other value.
        /// </summary>
        private static Lazy<AmazonDynamoDBClient> LazyRegionalClient { get; } = new Lazy<AmazonDynamoDBClient>(() => CreateClient(string.Empty, null));
        private static Lazy<string> LazyTableNameEnvironmentPrefix { get; set; } = new Lazy<string>(() =>
        {
            string retval = string.Empty;
            string environment = ComputeEnvironment.InstanceMetadata.Environment?.ToLowerInvariant();
            // The environment is lower-cased first, so tags such as EU or Staging match these
            // cases.
            switch (environment)
            {
                // A missing or empty Environment tag gives the placeholder unknown, and this is
                // logged.
                case null:
                case "":
                    retval = "unknown";
                    ApplicationLogger.LogSafe(EventDefinition.DynamoDbClient_UnknownEnvironmentPrefix, environment, retval);
                    break;
                case "eu":
                case "irl":
                    retval = "irl";
                    break;
                case "au":
                    retval = "au";
                    break;
                case "ap":
                    retval = "ap";
                    break;
                case "ca":
                    retval = "ca";
                    break;
                case "beta":
                    retval = "beta";
                    break;
                case "na":
                case "hosted":
                    retval = "hosted";
                    break;
                case "staging":
                    retval = "staging";
                    break;
                // An unrecognised name is kept but marked as development: an Environment tag of QA
                // gives dev_qa. These are logged too.
                default:
                    retval = "dev_" + environment;
                    ApplicationLogger.LogSafe(EventDefinition.DynamoDbClient_UnknownEnvironmentPrefix, environment, retval);
                    break;
            }
            return retval;
        });

        public static AmazonDynamoDBClient RegionalClient => LazyRegionalClient.Value;

        /// <summary>
        /// Used in test frameworks to override the table name prefix derived from the instance's environment
        /// </summary>
        public static string TableNameEnvironmentPrefix
        {
            get => LazyTableNameEnvironmentPrefix.Value;
            // Setting replaces the Lazy, so a value assigned before the first read means the
            // instance metadata is never consulted for the prefix.
            set => LazyTableNameEnvironmentPrefix = new Lazy<string>(() => value) ;
        }

        public static AmazonDynamoDBClient CreateClient(string regionString, AWSCredentials credentials = null)
        {
            AmazonDynamoDBClient ret = null;
            try
            {
                if (string.IsNullOrEmpty(regionString))
                {
                    regionString = ComputeEnvironment.InstanceMetadata.Region;
                }
                if (credentials == null)
                {
                    credentials = AwsHelpers.GetAWSCredentialsFromCurrentMachine();
                }
                RegionEndpoint regionEndPoint = RegionEndpoint.GetBySystemName(regionString);
                ret = new AmazonDynamoDBClient(credentials, regionEndPoint);
            }
            catch (Exception ex)
            {
                ApplicationLogger.LogSafe(EventDefinition.DynamoDbClient_CreateClient_Error, regionString, credentials == null, ex);
            }
            return ret;
        }

    }
}

using System;
using System.Text;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.S3;
using Talmevel.Storage.Scratch;
using Talmevel.Shared.AWS;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Log.Application;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;

namespace Talmevel.Storage
{
	public class S3AwsExeContentStore : S3ContentStore, IContentStore, IWebAccessibleContentStore
	{
		/// <summary>
		/// Constructs a new <see cref="S3AwsExeContentStore"/> using the S3ContentStore constructor.
		/// </summary>
		/// <param name="contentStoreArguments">The content store arguments including the username and password.</param>
		public S3AwsExeContentStore(ContentStoreArguments contentStoreArguments) : base(contentStoreArguments)
		{
            // Credentials are pushed into AWSExe at construction, so the test flags must already
            // be set before the store is built for the invalid keys to take effect.
            AWSExe.Configure(AWSCredentialFactory.GetAWSAccessKeyID(contentStoreArguments), AWSCredentialFactory.GetAWSSecretAccessKey(contentStoreArguments));
        }

        /// <summary>
        /// Gets an object without doing a retry
        /// </summary>
        /// <param name="objectKey">object key</param>
        /// <param name="localPath">local download path</param>
        /// <exception cref="ContentStoreException"></exception>
        public override void GetObjectWithoutRetry(string objectKey, string localPath)
        {
            try
            {
                string decoded = DetermineS3FilePath(objectKey, PreserveCase);

                // Each interpolated part is escaped separately because each sits inside a
                // double-quoted argument; without it a quote or trailing backslash in a key or
                // path would split the argument.
                AWSExe.Execute($@"s3 cp s3:""//{EscapeQuotedArgumentPart(BucketName)}/{EscapeQuotedArgumentPart(decoded)}"" ""{EscapeQuotedArgumentPart(localPath)}""", null);
            }
            catch (Exception ex)
            {
                Logger.Log(EventDefinition.Amazon_S3_GetObjectWithoutRetry_LocalPath_Exception, ex, new object[]
                {
                    objectKey,
                    localPath
                });
                // Rethrow keeps the original stack trace after logging the key and path.
                throw;
            }
        }

        /// <summary>
        /// Escapes text placed inside a double-quoted command line argument so that
        /// embedded quotes and trailing backslashes cannot end the argument early.
        /// </summary>
        /// <param name="value">The text to escape</param>
        /// <returns>The escaped text</returns>
        private static string EscapeQuotedArgumentPart(string value)
        {
            // Null and empty values are returned as they are.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            StringBuilder builder = new StringBuilder();
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                if (c == '"')
                {
                    // Backslashes before a quote are doubled and one more escapes the quote
                    // itself, e.g. a\" becomes a\\\".
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes not followed by a quote are literal, so they are emitted
                    // unchanged.
                    builder.Append('\\', backslashes);
                }
                builder.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote, e.g. dir\
            // becomes dir\\.
            builder.Append('\\', backslashes * 2);
            return builder.ToString();
        }
    }
}

using System;
using System.Diagnostics.CodeAnalysis;
using Talmevel.Storage.ContentStore.Common;

namespace Talmevel.Storage
{
	/// <summary>
	/// A <see cref="ContentStoreValidator{S3AwsExeContentStore}"/> implementation.
	/// </summary>
	[SuppressMessage("Talmevel.Rule", "PAN1003", Justification = "Backwards compatability, but S3 methods will be refactored to S3CommonRuntimeContentStore")]
	public class ValidatedS3AwsExeContentStore : ContentStoreValidator<S3AwsExeContentStore>, IWebAccessibleContentStore
	{
		/// <summary>
		/// Thin wrapper around the <see cref="ContentStoreValidator{S3AwsExeContentStore}"/> constructor.
		/// </summary>
		/// <param name="contentStore">The <see cref="S3AwsExeContentStore"/> implementation to be validated.</param>
		public ValidatedS3AwsExeContentStore(S3AwsExeContentStore contentStore) : base(contentStore) { }
		
		/// <summary>
		/// Passes all arguments through to the wrapped store unchanged; a null accessWindow,
		/// contentDisposition or cacheControl is left for that store to handle.
		/// </summary>
		public string GetPresignedUrl(
			string objectKey,
			TimeSpan? accessWindow = null,
			string contentDisposition = null,
			string cacheControl = null)
		{
			// Called directly on the wrapped store rather than through a validation step of the
			// base class.
			return _baseStore.GetPresignedUrl(
				objectKey,
				accessWindow,
				contentDisposition,
				cacheControl);
		}

	}
}

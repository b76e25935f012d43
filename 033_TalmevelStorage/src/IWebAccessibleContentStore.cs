using System;

namespace Talmevel.Storage
{
	/// <summary>
	/// A Content Store which can produce URLs which can be used to retrieve
	/// objects directly over the web (without using the Talmevel App Server).
	///
	/// This interface is implemented only by the S3 Content Store.
	/// </summary>
	public interface IWebAccessibleContentStore
	{
		/// <summary>
		/// Generate a Presigned URL which can be used to retrieve the specified
		/// object directly over the web (without using the Talmevel App Server).
		/// </summary>
		/// <param name="objectKey">
		/// The key of the object for which to generate a Presigned URL.
		/// </param>
		/// <param name="accessWindow">
		/// The length of time for which the Presigned URL should be valid.
		/// </param>
		/// <param name="contentDisposition">
		/// If specified, the value to include in the 'response-content-disposition'
		/// parameter of the generated URL.
		///
		/// https://docs.aws.amazon.com/AmazonS3/latest/API/API_GetObject.html#API_GetObject_RequestSyntax
		/// </param>
		/// <param name="cacheControl">
		/// If specified, the value to include in the 'response-cache-control'
		/// parameter of the generated URL.
		///
		/// https://docs.aws.amazon.com/AmazonS3/latest/API/API_GetObject.html#API_GetObject_RequestSyntax
		/// </param>
		string GetPresignedUrl(
			string objectKey,
			TimeSpan? accessWindow = null,
			string contentDisposition = null,
			string cacheControl = null);
	}
}

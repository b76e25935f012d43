namespace Talmevel.Data.Core.Models
{
	/// <summary>
	/// How course videos are looked up; values follow declaration order.
	/// </summary>
	public enum CourseVideoQueryType
	{
        /// <summary>
        /// Used by the DefaultCaptureSourceResolver.
        /// </summary>
		ByGroupPermissions,
	
        /// <summary>
        /// Used by the FolderCaptureSourceResolver.
        /// </summary>
		ByFolder,

        /// <summary>
        /// Used by the CopySourceMetadataCaptureSourceResolver
        /// </summary>
        BySecondaryExternalContext,
	}
}

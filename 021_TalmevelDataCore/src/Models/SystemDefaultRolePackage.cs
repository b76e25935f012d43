namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Enumerates our built-in role packages.
    /// </summary>
    public enum SystemDefaultRolePackage
    {
        /// <summary>
        /// RemoteRecorderAdministator role.
        /// </summary>
        RemoteRecorderAdministator = 0,

        /// <summary>
        /// RemoteRecorderCreator role.
        /// </summary>
        RemoteRecorderCreator = 1,

        /// <summary>
        /// Administrator role.
        /// </summary>
        Administrator = 2,
        
        /// <summary>
        /// Creator role.
        /// </summary>
        Creator = 3,
        
        /// <summary>
        /// Viewer role.
        /// </summary>
        Viewer = 4,
        
        /// <summary>
        /// Videographer role.
        /// </summary>
        Videographer = 5,
        
        /// <summary>
        /// FolderViewerWithLink role.
        /// Name is inaccurate in the sense that we deliver single sessions but that is a historical artifact.
        /// </summary>
        FolderViewerWithLink = 6,
        
        /// <summary>
        /// Publisher role.
        /// </summary>
        Publisher = 7,

		/// <summary>
		/// DropboxViewer role.
		/// </summary>
		DropboxViewer = 8,

        /// <summary>
        /// SessionViewerWithLink role.
        /// Name is inaccurate in the sense that we deliver single sessions but that is a historical artifact.
        /// </summary>
        SessionViewerWithLink = 9,

		/// <summary>
		/// UploadService role.
		/// </summary>
		UploadService = 10,

        /// <summary>
        /// SessionCreatorViaDropbox role.
        /// </summary>
        SessionCreatorViaDropbox = 11,

        /// <summary>
        /// DepartmentAdministrator/Admin role.
        /// </summary>
        DepartmentAdministrator = 12,

        /// <summary>
        /// AnalyticsReportManager role.
        /// </summary>
        AnalyticsReportManager = 13,

        /// <summary>
        /// AnalyticsUsernameViewer role.
        /// </summary>
        AnaylticsUsernamesViewer = 14,

        /// <summary>
        /// UnverifiedCreator role.
        /// </summary>
        UnverifiedCreator = 15,

        /// <summary>
        /// StudentSubmissionFolderViewer role.
        /// </summary>
        StudentSubmissionFolderViewer = 16,

        /// <summary>
        /// StudentSubmissionOwner role.
        /// </summary>
        StudentSubmissionOwner = 17,
    }
}

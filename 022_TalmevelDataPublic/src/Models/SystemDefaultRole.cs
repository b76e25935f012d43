using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes the default roles that exist for all Talmevel sites.
    /// </summary>
    [DataContract]
    public enum SystemDefaultRole
    {
        /// <summary>
        /// Administrator role.
        /// </summary>
        [EnumMember]
        Administrator = 2,

        /// <summary>
        /// Creator role.
        /// </summary>
        [EnumMember]
        Creator = 3,

        /// <summary>
        /// Viewer role.
        /// </summary>
        [EnumMember]
        Viewer = 4,

        /// <summary>
        /// Videographer role.
        /// </summary>
        [EnumMember]
        Videographer = 5,

        /// <summary>
        /// Folder Viewer with link role.
        /// </summary>
        [EnumMember]
        FolderViewerWithLink = 6,

        /// <summary>
        /// Publisher role.
        /// </summary>
        [EnumMember]
        Publisher = 7,

        /// <summary>
        /// Dropbox Viewer role.
        /// </summary>
        [EnumMember]
        DropboxViewer = 8,

        /// <summary>
        /// Session Viewer with link role.
        /// </summary>
        [EnumMember]
        SessionViewerWithLink = 9,

        /// <summary>
        /// Upload Service role.
        /// </summary>
        [EnumMember]
        UploadService = 10,

        /// <summary>
        /// Session Creator Via Dropbox role.
        /// </summary>
        [EnumMember]
        SessionCreatorViaDropbox = 11,

        /// <summary>
        /// Department Administrator role.
        /// </summary>
        [EnumMember]
        DepartmentAdministrator = 12,

        /// <summary>
        /// Remote Recorder Administrator role.
        /// </summary>
        [EnumMember]
        RemoteRecorderAdministrator = 13,

        /// <summary>
        /// Remote Recorder Creator role.
        /// </summary>
        [EnumMember]
        RemoteRecorderCreator = 14
    }
}

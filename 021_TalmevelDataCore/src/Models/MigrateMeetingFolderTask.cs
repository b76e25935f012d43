namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A task describing the default meeting folders to migrate for users of a tenant
    /// </summary>
    public class MigrateMeetingFolderTask
    {
        /// <summary>
        /// The affiliation id of the tenant for which the data is being migrated
        /// </summary>
        public int AffiliationId { get; set; }

        /// <summary>
        /// The user id of the user for whom the default-meeting-folder is to be migrated
        /// </summary>
        public System.Guid UserId { get; set; }

        /// <summary>
        /// The emails of a range of users to migrate
        /// </summary>
        public string[] UserEmails { get; set; }

        /// <summary>
        /// Public ids of all folders with the Phone Meeting or Auto Meeting flag
        /// </summary>
        public System.Guid[] DefaultFolderPublicIds { get; set; }
    }
}

using System;

namespace Talmevel.Data.Public.Models.ExternalProvider
{
    /// <summary>
    /// Information about external provider user import
    /// </summary>
    public class ExternalProviderUserImportSetting
    {
        /// <summary>
        /// Id of the setting
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Id of external provider this setting is tied to
        /// </summary>
        public Guid ExternalProviderPublicId { get; set; }
        /// <summary>
        /// A talmevel user id
        /// </summary>
        public Guid UserId { get; set; }
        /// <summary>
        /// External provider user import type
        /// </summary>
        public ExternalProviderUserImportType ExternalProviderUserImportType { get; set; }

    }
}

using Talmevel.Data.Public.Attributes;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a tag in Talmevel
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    [DataContract]
    public class Tag
    {
        /// <summary>
        /// The unique identifier for this tag
        /// </summary>
        [DataMember]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public Guid? Id { get; set; }

        /// <summary>
        /// The content of the tag
        /// </summary>
        [DataMember]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Content { get; set; }

        /// <summary>
        /// The number of times the tag has been used on items
        /// </summary>
        [DataMember]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public long UsageCount { get; set; }

        /// <summary>
        /// The user ID of the creator of the tag
        /// </summary>
        [DataMember]
        public Guid CreatorUserId { get; set; }

        /// <summary>
        /// The username of the user who created the tag
        /// </summary>
        [DataMember]
        public string CreatorUserName { get; set; }

        /// <summary>
        /// The creation date of the tag
        /// </summary>
        [DataMember]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// The most recent date that the tag was used on a session or folder
        /// </summary>
        [DataMember]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public DateTime? MostRecentUseDate { get; set; }

        /// <summary>
        /// The user that created the tag
        /// </summary>
        [DataMember]
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public PublicUser CreatedBy { get; set; }
    }
}

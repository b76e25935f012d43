using Talmevel.Data.Public.Attributes;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container used to surface search results for tags which match the search string
    /// </summary>
    [DataContract]
    public class TagSearchItem
    {
        /// <summary>
        /// The unique identifier for the matched tag
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// The tag content which was matched
        /// </summary>
        [DataMember]
        public string Content { get; set; }

        /// <summary>
        /// The number of times the tag has been used on items
        /// </summary>
        [DataMember]
        public long UsageCount { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// A container for taggable items
    /// </summary>
    [DataContract]
    public class Taggable
    {
        /// <summary>
        /// The id of the taggable item
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// The type of the taggable item
        /// </summary>
        [DataMember]
        public TaggableType Type { get; set; }

        /// <summary>
        /// The tags which are applied to the item
        /// </summary>
        [DataMember]
        public IEnumerable<string> Tags { get; set; }
    }
}

using Talmevel.Data.Public.Attributes;
using System;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents an action to merge tags together
    /// </summary>
    public class TagMerge
    {
        /// <summary>
        /// The IDs to merge and delete
        /// </summary>
        [PublicModelDocumentation("TagIdsToMerge", Description = "The IDs of the tags that should be merged and then deleted.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public IEnumerable<Guid> TagIdsToMerge { get; set; }
    }
}

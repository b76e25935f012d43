using Talmevel.Data.Public.Attributes;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a session tag update
    /// </summary>
    public class SessionTagUpdate
    {
        /// <summary>
        /// Gets or sets the tags for the session.
        /// </summary>
        [PublicModelDocumentation("Tags", Description = "The tags for the session.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public IEnumerable<string> Tags { get; set; }
    }
}

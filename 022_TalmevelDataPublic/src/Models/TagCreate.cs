using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    ///  Container for manual tag creation
    /// </summary>
    public class TagCreate
    {
        /// <summary>
        /// Gets or sets the content of the tag.
        /// </summary>
        [PublicModelDocumentation("Content", Description = "The content of the tag.")]
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Content { get; set; }
    }
}

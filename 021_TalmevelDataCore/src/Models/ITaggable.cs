using System;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a Taggable, a resource(entity) that can be tagged by a User.
    /// </summary>
    public interface ITaggable
    {
        /// <summary>
        /// Id of the taggable entity.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The taggable type.
        /// </summary>
        TaggableType Type { get; }
    }
}

using Talmevel.Data.Public.Attributes;
using static Talmevel.Data.Public.Models.Sort.SortFields;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a slide
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class Slide : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "Slide"; the constructor passes it to the base as the type name.
        /// </summary>
        public static readonly string ClassName = typeof(Slide).Name;

        /// <summary>
        /// Gives every Slide the "Slide" TypeName. SlideNumber is a uint, so it can never be
        /// negative.
        /// </summary>
        public Slide()
            : base(ClassName)
        {
        }

        /// <summary>
        /// The id of the slide deck that contains this slide
        /// </summary>
        public Guid SlideDeckId { get; set; }

        /// <summary>
        /// The number of this slide
        /// </summary>
        public uint SlideNumber { get; set; }

        /// <summary>
        /// The search-extracted text content for this slide.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// The URL of the thumbnail representation of the slide.
        /// </summary>
        public string ImageUrl { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case-insensitive comparison against "Slide". A null argument returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// A null model throws when its TypeName is read.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}

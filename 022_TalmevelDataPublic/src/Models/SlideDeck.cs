using Talmevel.Data.Public.Attributes;
using System;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for a slide deck
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class SlideDeck : ModelBase<Guid>
    {
        /// <summary>
        /// Evaluates to "SlideDeck"; the constructor passes it to the base as the type name.
        /// </summary>
        public static readonly string ClassName = typeof(SlideDeck).Name;

        /// <summary>
        /// IsDownloadAllowed is nullable, so null means the value was not supplied, as distinct
        /// from false.
        /// </summary>
        public SlideDeck(): base(ClassName) { }
        /// <summary>
        /// The id of the session that this slide deck belongs to
        /// </summary>
        public Guid SessionId { get; set; }

        /// <summary>
        /// Indicates whether the download capability is allowed
        /// </summary>
        public bool? IsDownloadAllowed { get; set; }

        #region Type Helpers
        /// <summary>
        /// Case-insensitive match on "SlideDeck". A null argument returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Throws on a null model.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion
    }
}

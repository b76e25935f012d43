using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Talmevel.Data.Public.Attributes;
using static Talmevel.Data.Public.Models.Sort.SortFields;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a Playlist Object.
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000, SortEnumType = typeof(PlaylistSortFields), DefaultSort = 0)]
    public class Playlist : ModelBase<Guid>
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(Playlist).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="Playlist"/> class.
        /// </summary>
        public Playlist()
            : base(ClassName)
        {
        }

        /// <summary>
        /// There are multiple fields that were introduced over the course of 12.0 and 13.0 for public API
        /// models that should not yet be publicly exposed. They are either currently unsupported or
        /// are not environment agnostic. They will be introduced with further development.
        /// </summary>
        [SuppressMessage("Microsoft.Design",
                         "CA1034:NestedTypesShouldNotBeVisible",
                         Justification = "It is common practice to use a nested type to label fields. It is also recommended against using microsoft code standards for public API code.")]
        public class IncludeProperties
        {
            /// <summary>
            /// This constant is a flag name that callers pass to ask for the public API properties.
            /// Keep the string stable because it is matched by value, not by reference.
            /// </summary>
            public const string PublicApiProperties = "PublicApiProperties";
            public IncludeProperties()
            { }
        }
        

        /// <summary>
        /// Gets or sets the parent object. This is applicable for internal usage only.
        /// </summary>
        public ModelBase Parent { get; set; }

        /// <summary>
        /// Gets or sets the viewer URI for this playlist.
        /// </summary>
        public string ViewerUri { get; set; }

        /// <summary>
        /// Gets or sets the playlist embedded URI for this playlist.
        /// </summary>
        public string EmbedViewerTag { get; set; }

        /// <summary>
        ///  Gets or sets a description of the playlist.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the url for a thumbnail image for the playlist
        /// </summary>
        public string ThumbUrl { get; set; }

        /// <summary>
        /// Gets or sets the access the built in group has to this playlist.
        /// </summary>
        public Access BuiltInGroupAccess { get; set; }

        /// <summary>
        /// Gets or sets the sessionList of the playlist.
        /// </summary>
        public Guid SessionListId { get; set; }

        /// <summary>
        /// Gets or sets folder information. This is not always set,
        /// depending on the operation requested.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public BasicFolder Folder { get; set; }

        /// <summary>
        /// Gets or sets public URLs only visible to public API.
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public PlaylistUrls Urls { get; set; }

        /// <summary>
        /// Return true if the type matches the type of this model.
        /// </summary>
        /// <param name="typeName">Class Name.</param>
        /// <returns>bool.</returns>
        public static bool IsTypeName(string typeName)
        {
            // The comparison ignores case under the invariant culture, so "PLAYLIST" matches. A
            // null typeName returns false rather than throwing.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets a boolean representing if the given model is of the Playlist type.
        /// </summary>
        /// <param name="model">model type.</param>
        /// <returns>bool.</returns>
        public static bool IsType(ModelBase model)
        {
            // This delegates to IsTypeName, so both checks stay consistent. A null model throws
            // before any comparison happens.
            return IsTypeName(model.TypeName);
        }
    }
}

using System;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Species to the PlaylistAccessItem for entitlements dataContext scenarios.
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class PlaylistAccessItem : AccessItem
    {
        /// <summary>
        /// Field containing ClassName.
        /// </summary>
        public static readonly string ClassName = typeof(Playlist).Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaylistAccessItem" /> class.
        /// </summary>
        public PlaylistAccessItem()
            : base(ClassName)
        {
        }

        /// <summary>
        /// Gets or sets the viewer URI for this playlist.
        /// </summary>
        public string ViewerUri { get; set; }

        /// <summary>
        /// Gets or sets the playlist embedded URI for this playlist.
        /// </summary>
        public string EmbedViewerTag { get; set; }

        /// <summary>
        /// Return true if the type matches the type of this model.
        /// </summary>
        /// <param name="typeName">Class Name.</param>
        /// <returns>bool.</returns>
        public static bool IsTypeName(string typeName)
        {
            // ClassName here is typeof(Playlist).Name, so this returns true for TypeName
            // "Playlist". That makes it true for Playlist models as well as for access items.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets a boolean representing if the given model is of the Playlist type.
        /// </summary>
        /// <param name="model">model type.</param>
        /// <returns>bool.</returns>
        public static bool IsType(ModelBase model)
        {
            // Because ClassName is shared, Playlist.IsType and this method give the same answer
            // for any given model.
            return IsTypeName(model.TypeName);
        }
    }
}

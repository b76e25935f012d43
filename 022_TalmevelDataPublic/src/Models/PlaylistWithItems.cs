using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Represents a playlist with all its contents
    /// </summary>
    public class PlaylistWithItems
    {
        /// <summary>
        /// This class is used as a collection of flags to include optional or experimental
        /// properties in a response from a server. Microsoft guidelines call for not exposing
        /// nested types, however this isn't a public implementation. It is internal only and it
        /// is a helpful pattern for using the flags. The Microsoft guidelines are designed for
        /// considerations when designing an API, not necessarily for practices.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "It is common practice to use a nested type to label these flags. It is also recommended against using microsoft code standards for public API code.")]
        public class IncludeProperties
        {
            /// <summary>
            /// This is the flag name callers pass to ask for Items to be populated. When the flag
            /// is absent, Items may be left null.
            /// </summary>
            public const string Items = "Items";
            public IncludeProperties()
            { }
        }

        /// <summary>
        /// Gets or sets the playlist
        /// </summary>
        public Playlist Playlist { get; set; }

        /// <summary>
        /// Gets or sets the sessions in the playlist, in playlist order
        /// </summary>
        public IEnumerable<Session> Items { get; set; }
    }
}

/*
 * Carries session query criteria: optional user, session list, playlist and folder Guids, a query
 * string, two viewability flags, and nullable flags for playlists, live or recording in progress,
 * partial viewing and completion.
 */
using System;


namespace Talmevel.Data.Public.Filters
{
    public class SessionFilter
    {
        public Guid? UserId { get; set; }

        /// <summary>
        /// Session list access permissions 
        /// </summary>
        public Guid? SessionListId { get; set; }

        public Guid? PlaylistId { get; set; }

        public bool ViewableOnly { get; set; }

        public bool EmbedViewableOnly { get; set; }

        public string Query { get; set; }

        public Guid? FolderId { get; set; }

        /// <summary>
        /// The nullable flags can be left unset, which differs from false, while ViewableOnly and
        /// EmbedViewableOnly default to false.
        /// </summary>
        public bool? PlaylistsOnly { get; set; }

        public bool? LiveInProgress { get; set; }

        public bool? RecordingInProgress { get; set; }

        public bool? PartiallyViewed { get; set; }

        public bool? IncludeCompleted { get; set; }
    }
}

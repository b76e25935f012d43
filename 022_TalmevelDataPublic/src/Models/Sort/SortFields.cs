namespace Talmevel.Data.Public.Models.Sort
{
    /// <summary>
    /// Sort fields for various API methods, potential values are found as enums within this class
    /// </summary>
    public class SortFields
    {
        /// <summary>
        /// For GetAllSessions, GetAllSessionsWithEvents and GetSessionsListByUser
        /// </summary>
        public enum AllSessionSortfields
        {
            /// <summary>
            /// Test name for sorting
            /// </summary>
            Name = 0,

            /// <summary>
            /// The created date
            /// </summary>
            CreatedDate = 1,

            /// <summary>
            /// Return the results in a specific relevance order.
            /// </summary>
            Relevance = 2,

            /// <summary>
            /// Returns the results ordered by their value in the filter. Only works in conjuction with GetSessionDetailsFilterOptions.
            /// Currently only Tags and SessionGroup are Orderable. The other options will be treated as Relevance.
            /// When specifying SessionGroup order, the GetSessionsListRequest will only return sessions that are part of a 
            /// session group, inconsistent from the SessionGroup Relevance.
            /// </summary>
            Order = 4
        }

        /// <summary>
        /// For GetFolders and GetFoldersById
        /// </summary>
        public enum FolderSortFields
        {
            /// <summary>
            /// Return the results in a folder name order.
            /// </summary>
            Name = 0,

            /// <summary>
            /// Return the results in a specific relevance order.
            /// </summary>
            Relevance = 1
        }

        /// <summary>
        /// For GetPlaylistSessions
        /// </summary>
        public enum PlaylistSessionSortFields
        {
            /// <summary>
            /// The session name
            /// </summary>
            Name = 0,

            /// <summary>
            /// The created date
            /// </summary>
            CreatedDate = 1,

            /// <summary>
            /// Return the results in a specific relevance order.
            /// </summary>
            Relevance = 2,

            /// <summary>
            /// Returns the results ordered by their item order in the playlist.
            /// </summary>
            Order = 4
        }

        /// <summary>
        /// For GetPlaylists
        /// </summary>
        public enum PlaylistSortFields
        {
            /// <summary>
            /// Return the results in a playlist name order.
            /// </summary>
            Name = 0,

            /// <summary>
            /// The created date
            /// </summary>
            CreatedDate = 1,

            /// <summary>
            /// Return the results in a specific relevance order.
            /// </summary>
            Relevance = 2
        }

        /// <summary>
        /// For GetRemoteRecorders, GetRemoteRecordersByFolderId, GetRemoteRecordersByUserId and GetRemoteRecordersByExternalId
        /// </summary>
        public enum RemoteRecorderSortFields
        {
            /// <summary>
            /// Sort results by using the name
            /// </summary>
            Name = 0
        }

        /// <summary>
        /// For GetSessionsList
        /// </summary>
        public enum SessionSortFields
        {
            /// <summary>
            /// The session name
            /// </summary>
            Name = 0,

            /// <summary>
            /// The created date
            /// </summary>
            CreatedDate = 1,

            /// <summary>
            /// Return the results in a specific relevance order.
            /// </summary>
            Relevance = 2
        }

        /// <summary>
        /// For GetSubscribers
        /// </summary>
        public enum SubscriptionSortFields
        {
            /// <summary>
            /// Return the results in a folder name order.
            /// </summary>
            Name = 0,

            /// <summary>
            /// The count of the sessions in the folder
            /// </summary>
            SessionCount = 1,

            /// <summary>
            /// The time the user subscribed.
            /// </summary>
            SubscribeDate = 2,

            /// <summary>
            /// The count of the users subscribed to the folder.
            /// </summary>
            SubscriberCount = 3
        }

        /// <summary>
        /// For GetTagsList
        /// </summary>
        public enum TagSortFields
        {
            /// <summary>
            /// Sort by create date
            /// </summary>
            CreateDate = 0,

            /// <summary>
            /// Sort by usage count
            /// </summary>
            UsageCount = 1,

            /// <summary>
            /// Sort by content
            /// </summary>
            Content = 2,

            /// <summary>
            /// Sort by creator user public id
            /// </summary>
            Creator = 4,

            /// <summary>
            /// Sort by the most recent use date
            /// </summary>
            MostRecentUseDate = 8
        }
    }
}

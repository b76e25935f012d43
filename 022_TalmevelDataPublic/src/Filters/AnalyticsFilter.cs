using System;

namespace Talmevel.Data.Public.Filters
{
    /// <summary>
    /// Null-valued members leave the query unrestricted or at default behavior on that dimension.
    /// </summary>
    public class AnalyticsFilter
    {
        /// <summary>
        /// Granularity for time buckets; only used when BucketSize is set.
        /// </summary>
        public enum DateTimeBucketSize { Day, Week, Month, Year }

        /// <summary>
        /// Field that indicates, when true, that these results should be grouped on the server
        /// That is, if this filter is applied to metrics that aggregate the data will be merged
        /// on the server before returning
        /// </summary>
        public bool? GroupOnServer { get; set; }

        /// <summary>
        /// Filter folders by their folder id if specified, a value of null will return all folders
        /// if NOT grouping by folder id
        /// </summary>
        public Guid? FolderID { get; set; }

        /// <summary>
        /// If true then this request will include a metric entry for each folder,
        /// otherwise if FolderID is null this request will return a single entry aggregating
        /// all folders
        /// </summary>
        public bool? GroupByFolderID { get; set; }

        /// <summary>
        /// If true then this request will include a metric entry for each folder,
        /// </summary>
        public bool? GroupByRootFolderID { get; set; }

        /// <summary>
        /// Filter sessions by their session ID if specified, a value of null will return all sessions
        /// if NOT grouping by session ID
        /// </summary>
        public Guid? SessionID { get; set; }

        /// <summary>
        /// If true then this request will include a metric entry for each session,
        /// otherwise if <see cref="SessionID"/> is null this request will return a single entry
        /// aggregating all sessions
        /// </summary>
        public bool? GroupBySessionID { get; set; }

        /// <summary>
        /// Filter items by their user ID if specified, a value of null will return all users
        /// if NOT grouping by user
        /// </summary>
        public Guid? UserID { get; set; }

        /// <summary>
        /// If true then this request will include a metric entry for each user,
        /// otherwise if <see cref="UserID"/> is null this request will return a single entry
        /// aggregating all users
        /// </summary>
        public bool? GroupByUserID { get; set; }

        /// <summary>
        /// Filter sesions by their creator's user ID if specified, a value of null will return all sessions
        /// created by all users of the system if NOT grouping by user
        /// </summary>
        public Guid? CreatorID { get; set; }

        /// <summary>
        /// Filter sesions and watchers by their playlist's ID if specified, a value of null will not filter playlists
        /// if NOT grouping by playlists
        /// </summary>
        public Guid? PlaylistID { get; set; }

        /// <summary>
        /// Filter sessions, users, etc. by their tag's ID if specified, a value of null will not filter tags
        /// if NOT grouping by tag
        /// </summary>
        public Guid? TagID { get; set; }

        /// <summary>
        /// The start time of the period to filter on
        /// </summary>
        public DateTimeOffset? StartTime { get; set; }

        /// <summary>
        /// The end time of the period to filter on
        /// </summary>
        public DateTimeOffset? EndTime { get; set; }

        /// <summary>
        /// The base UTC offset used when executing the analytics queries
        /// </summary>
        public double? BaseUTCOffset { get; set; }

        /// <summary>
        /// Whether or not to observe daylight savings time (DST) on analytics queries
        /// </summary>
        public bool? ObserveDST { get; set; }

        /// <summary>
        /// The name of the tiemzone when running analytics queries
        /// The name must follow the standards of the timezone table in the appserver database
        /// The timezone name takes presedence over the BaseUTCOffset and ObserveDST filters
        /// </summary>
        public string Timezone { get; set; }

        /// <summary>
        /// The bucket size, when entries are filtered by a timestamp (e.g. Metrics aggregated by <see cref="SystemTimestampDateType.Daily"/>)
        /// </summary>
        public DateTimeBucketSize? BucketSize { get; set; }

        /// <summary>
        /// Whether or not to mark the result timestamps by buckets
        /// </summary>
        public bool? GroupByBucket { get; set; }

        /// <summary>
        /// Whether or not this result set should return only live results
        /// Only used within Embed Analytics endpoint
        /// </summary>
        public bool? OnlyLive { get; set; }
        
        /// <summary>
        /// Entity kinds that SystemEntityType may restrict results to.
        /// </summary>
        public enum SystemAnalyticsEntityType { Folder, Tag }

        /// <summary>
        /// Whether or not this result set should return only system entity results
        /// </summary>
        public SystemAnalyticsEntityType? SystemEntityType { get; set; }
    }
}

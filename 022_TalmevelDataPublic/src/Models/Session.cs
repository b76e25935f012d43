using Newtonsoft.Json;
using NJsonSchema.Annotations;
using Talmevel.Data.Public.Attributes;
using Talmevel.Data.Public.Models.Changes;
using static Talmevel.Data.Public.Models.Sort.SortFields;
using System;
using System.ComponentModel.DataAnnotations;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Container for session information
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000, 
                    SortEnumType = typeof(AllSessionSortfields), DefaultSort = 0)]
    //SessionUrls is currently only applied at the root level. i.e., if SessionUrls was on a nested object (like `Parent: { Urls: { ... } }`, the schema would not be flatttened.
    //This would require custom JsonConvert serialization.
    [JsonSchemaFlatten]
    public class Session : ModelBase<Guid>
    {
        /// <summary>
        /// Holds "Session", the runtime type name. IsTypeName compares against it, and the
        /// constructor passes it to the base as the model's type name.
        /// </summary>
        public static readonly string ClassName = typeof(Session).Name;

        /// <summary>
        /// Passing ClassName to the base means every Session reports "Session" as its TypeName, so
        /// IsType works on instances built through this constructor.
        /// </summary>
        public Session()
            : base(ClassName)
        {
        }

        /// <summary>
        /// The parent ModelBase if exists
        /// </summary>
        public ModelBase Parent { get; set; }

        /// <summary>
        /// URL to access session in an active Talmevel session
        /// </summary>
        public string ViewerUri { get; set; }

        /// <summary>
        /// URL provided by a Talmevel installation that can be used to embed this session in a web page
        /// </summary>
        public string EmbedUri { get; set; }

        /// <summary>
        /// HTML tag provided by a Talmevel installation that can be used to embed this session in a web page.
        /// </summary>
        public string EmbedViewerTag { get; set; }

        /// <summary>
        /// Indicates whether this session is a webcast
        /// </summary>
        public bool IsWebcast { get; set; }

        /// <summary>
        /// The description for a session
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public string Description { get; set; }

        /// <summary>
        /// Declared with no visibility attribute, unlike Description or StartTime, so its public
        /// API exposure follows whatever default applies to unmarked properties.
        /// </summary>
        public SessionStatus Status { get; set; }

        /// <summary>
        /// The starting time of the recording session
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// The duration of the session (in seconds)
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        [PublicModelDocumentation("Duration", Description = "The duration of the session (in seconds)")]
        public double? Duration { get; set; }

        /// <summary>
        /// Url of the thumbnail. This is relative to the Talmevel root folder
        /// </summary>
        public string ThumbUrl { get; set; }

        /// <summary>
        /// The First Names of the Presenter
        /// </summary>
        public string[] PresenterFirstNames { get; set; }

        /// <summary>
        /// The Last Names of the Presenter
        /// </summary>
        public string[] PresenterLastNames { get; set; }

        /// <summary>
        /// Last time the session was viewed by the current viewer
        /// </summary>
        public DateTime? MostRecentViewTime { get; set; }

        /// <summary>
        /// Position of where the current viewer was watching session
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public double? MostRecentViewPosition { get; set; }

        /// <summary>
        /// The level of access the System group has.
        /// </summary>
        public Access BuiltInGroupAccess { get; set; }

        // Further bits to get the views in the viewer for search
        /// <summary>
        /// Override the start position of the thumbnail to this position when viewing in the viewer
        /// </summary>
        public double? DefaultThumbnailTime { get; set; }

        /// <summary>
        /// Indicates whether this session has been deleted
        /// </summary>
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Indicates whether this session is a Playlist
        /// </summary>
        public bool? IsPlaylist { get; set; }

        /// <summary>
        /// Sessions that are referenced by this playlist, (if this session is a session reference)
        /// </summary>
        public SessionReference[] ReferencedSessions { get; set; }

        /// <summary>
        /// User that created the session
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public PublicUser CreatedBy { get; set; }

        /// <summary>
        /// URLs to different resources associated with a session
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicAllowed)]
        public SessionUrls Urls { get; set; }

        /// <summary>
        /// The id of the folder that contains this session
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public Guid Folder { get; set; }

        /// <summary>
        /// Details about the parent folder that contains this session
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public BasicFolder FolderDetails { get; set; }

        /// <summary>
        /// Matching contextual data for this session, returned if a search ModelReference was passed with a query
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]    // workaround for Swagger UI error in remote_user
        public SearchResultContext[] Context { get; set; }

        /// <summary>
        /// The percentage from 0-100 of the session watched by the current user.
        /// </summary>
        public int? CompletionPercentage { get; set; }

        /// <summary>
        /// The percentage from 0-100 of the session watched by the requested user
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        [PublicModelDocumentation("PercentCompleted", Description = "The percentage from 0-100 of the session watched by the requested user")]
        public int? PercentCompleted
        {
            // Read-only alias of CompletionPercentage, published under the PercentCompleted name.
            // Setting it is impossible; set CompletionPercentage instead. A null value passes
            // through as null.
            get { return CompletionPercentage; }
        }

        /// <summary>
        /// Indicates whether this session is a reference copy.
        /// </summary>
        public bool IsReferenceCopy { get; set; }

        #region Type Helpers
        /// <summary>
        /// Matching ignores case and culture, so "session" and "SESSION" both match. A null
        /// typeName returns false.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }
        /// <summary>
        /// Dereferences model without a check, so a null model throws NullReferenceException.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            return IsTypeName(model.TypeName);
        }
        #endregion

        /// <remarks>
        /// SessionIncludeProperties.X is same as Property names on Session
        /// </remarks>
        public class IncludeProperties
        {
            /// <summary>
            /// Includes properties used by Talmevel Access management
            /// </summary>
            public const string AccessProperties = "AccessProperties";

            /// <summary>
            /// Includes properties used for the public API
            /// </summary>
            public const string PublicApiProperties = "PublicApiProperties";

            /// <summary>
            /// Includes Context property only for SearchSessions
            /// </summary>
            public const string Context = "Context";
        }
    }
}

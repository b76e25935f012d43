using System;
using NJsonSchema.Annotations;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model class representing a Talmevel Folder.
    /// </summary>
    [JsonSchemaFlatten]
    [PagingSettings(DefaultPageSize = 1000, MaxPageSize = 5000, SortEnumType = typeof(SortOrder), DefaultSort = (int)SortOrder.Name)]
    public class Folder : ModelBase<Guid>
    {
        /// <summary>
        /// The type name for this model
        /// </summary>
        public static readonly string ClassName = typeof(Folder).Name;

        /// <summary>
        /// Constructor
        /// </summary>
        public Folder() : base(ClassName)
        {
            // The type starts as Normal, so a folder whose type is never assigned still reports
            // Normal rather than the enum's zero value.
            FolderType = FolderType.Normal;
        }

        /// <summary>
        /// Whether the user can add or remove sessions in the folder
        /// </summary>
        public Boolean IsEditable { get; set; }

        /// <summary>
        /// Whether this folder is a department folder
        /// </summary>
        public Boolean IsDepartment { get; set; }

        /// <summary>
        /// The id of the folder's department folder, if it has one
        /// </summary>
        public Guid? DepartmentId { get; set; }

        /// <summary>
        /// Whether the folder is a dropbox
        /// </summary>
        public Boolean IsDropbox { get; set; }

        /// <summary>
        /// The folder's type. Null if the folder type is not supported
        /// </summary>
        public FolderType FolderType { get; set; }

        /// <summary>
        /// Whether the folder's sessions are ordered
        /// </summary>
        public Boolean DeliveriesHaveSpecifiedOrder { get; set; }

        /// <summary>
        /// Whether the folder has podcasting enabled for it. (Some folder types do not support podcasting, so this value does not fully determine podcast availablility.)
        /// </summary>
        public Boolean PodcastEnabled { get; set; }

        /// <summary>
        /// The folder's parent. Only available in GetFoldersDetails
        /// </summary>
        public Folder Parent { get; set; }

        /// <summary>
        /// Whether the user can create new folders within this folder
        /// </summary>
        public Boolean UserCanCreateFolders { get; set; }

        /// <summary>
        /// Whether the user can create new sessions within this folder
        /// </summary>
        public Boolean UserCanCreateSessions { get; set; }

        /// <summary>
        /// Whether the user can change settings for this folder
        /// </summary>
        public Boolean UserCanManageDepartmentSettings { get; set; }

        /// <summary>
        /// Whether the folder supports enumerating the sessions it contains
        /// </summary>
        public Boolean IsEnumerable { get; set; }

        /// <summary>
        /// Whether or not the user has a path to get to this folder.
        /// (They may have permission on it but be unable to navigate to it.)
        /// An object with no path to it will only be included if it has some child that the user has access to.
        /// For example, the user's ancestors will always be included even if the user does not have permission to directly access them.
        /// </summary>
        public Boolean HasAccessibleChildren { get; set; }

        /// <summary>
        /// Number of sessions in the folder
        /// Only filled in if requested
        /// </summary>
        public int? SessionCount { get; set; }

        /// <summary>
        /// The folder's description
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public string Description { get; set; }

        /// <summary>
        /// Information about this folder's parent folder, or null if the parent is not accessible or does not exist
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public BasicFolder ParentFolder { get; set; }

        /// <summary>
        /// Urls for performing actions on this folder
        /// </summary>
        [PublicApiModel(PropertyVisibility.PublicOnly)]
        public FolderUrls Urls { get; set; }

        /// <summary>
        /// Sections for including Talmevel Public API specific included properties in folder output.
        /// </summary>
        public class IncludeProperties
        {
            /// <summary>
            /// Gets or sets string identifying the Talmevel Public API properties
            /// </summary>
            /// <value>The Folder object will not include these members by default</value>
            public const string PublicApiProperties = "PublicApiProperties";
        }

        /// <summary>
        /// Options for sorting folder collections
        /// </summary>
        public enum SortOrder
        {
            /// <summary>
            /// Sorts the folders alphabetically
            /// </summary>
            Name,

            /// <summary>
            /// Sorts the folders by their location in the folder hierarchy (IE, puts 'Easter Eggs/Chocolate' immediately after 'Easter Eggs' instead of after 'Turtles')
            /// </summary>
            Depth,

            /// <summary>
            /// Sorts the folders from the most recently used to least recently used based on the FolderTemporalScore.
            /// </summary>
            RecentlyUsed,

            /// <summary>
            /// Sorts the folders by Relevance based on the results of the search.
            /// </summary>
            Relevance,

            /// <summary>
            /// Sorts the folders by when they were last changed
            /// </summary>
            DateModified,

            /// <summary>
            /// Sorts the folders by whom they are shared to
            /// </summary>
            SharedTo
        }

        /// <summary>
        /// Returns true if the given typeName is the same as this class.
        /// </summary>
        public static bool IsTypeName(string typeName)
        {
            // The comparison ignores case, and a null typeName returns false.
            return string.Equals(typeName, ClassName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns true if the given <see cref="ModelBase"/> has the same type name as this class.
        /// </summary>
        public static bool IsType(ModelBase model)
        {
            // The model must not be null, because its TypeName is read directly.
            return IsTypeName(model.TypeName);
        }
    }
}

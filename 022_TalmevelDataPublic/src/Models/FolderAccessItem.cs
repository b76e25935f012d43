using System;
using System.Collections.Generic;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Attributes;

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Model object for sharing folder access data across API boundaries
    /// NOTE: This models the DB API Folder Model  in-part
    /// </summary>
    [PagingSettings(DefaultPageSize = 50, MaxPageSize = 1000)]
    public class FolderAccessItem : AccessItem
    {
        /// <summary>
        /// The type name for this model.
        /// </summary>
        public static readonly string ClassName = typeof(FolderAccessItem).Name;

        /// <summary>
        /// Constructor
        /// </summary>
        public FolderAccessItem() : base(ClassName)
        {
            // The type starts as Normal, so an item whose type is never assigned still reports
            // Normal.
            FolderType = FolderType.Normal;
        }

        /// <summary>
        /// URL of the page to show folder.
        /// </summary>
        public string ViewUri { get; set; }

        /// <summary>
        /// HTML tag to use to embed the folder view page.
        /// </summary>
        public string EmbedViewTag { get; set; }

        /// <summary>
        /// Whether or not the folder requires approval to add a session to the folder
        /// </summary>
        public bool IsApprovalRequired { get; set; }

        /// <summary>
        /// Whether or not publishers have accepted editable share.
        /// </summary>
        public bool ArePublishersEditable { get; set; }

        /// <summary>
        /// Whether the folder is a dropbox
        /// </summary>
        public Boolean IsDropbox { get; set; }
        
        /// <summary>
        /// The folder's type. Null if the folder type is not supported
        /// </summary>
        public FolderType FolderType { get; set; }

        /// <summary>
        /// Groups of children of this folder who get access to this folder abilities
        /// transitively through the child.  Should only contain folders or sessions
        /// </summary>
        public IEnumerable<ModelBase> InheritingDescendants { get; set; }

        /// <summary>
        /// This property denotes whether a folder can be edited or not.
        /// It returns true if CanShare, CanAdmin is true for the FolderAccessItem and folder is not a dropbox.
        /// </summary>
        public bool IsEditable { get; set; }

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

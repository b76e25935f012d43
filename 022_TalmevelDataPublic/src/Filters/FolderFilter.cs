/*
 * Carries folder query criteria: an optional parent Guid, folder set, search term and maximum
 * depth, plus flags for my folder, personal folders and top-level folders.
 */
using System;


namespace Talmevel.Data.Public.Filters
{
    public class FolderFilter
    {
        public Guid? ParentId { get; set; }
        public FolderSet? FolderSet { get; set; }
        public string SearchTerm { get; set; }
        public bool IncludeMyFolder { get; set; }
        public bool IncludePersonalFolders { get; set; }
        public bool TopLevelFoldersOnly { get; set; }
        public int? MaxDepthFromParent { get; set; }
    }
}

namespace Talmevel.Data.Public
{
    /// <summary>
    /// Provides an enumeration of viewablility restrictions that can be applied to a folder query.
    /// </summary>
    public enum FolderSet
    {
        /// <summary>
        /// Get all folders that can have sessions created in them.
        /// </summary>
        AllSessionCreationFolders = 0,

        /// <summary>
        /// Get all folders that can be seen in the UI.
        /// </summary>
        AllFolders = 1,

        /// <summary>
        /// Get all folders that can have other folders created in them.
        /// </summary>
        AllFolderCreationFolders = 2,

        /// <summary>
        /// Get all folders that a user may query via a standard permission.
        /// </summary>
        ExplicitCreatorFolders = 3,

        /// <summary>
        /// Get all folders that can have sessions created in them, or are publicly viewable.
        /// </summary>
        AllSessionCreationOrPublicFolders = 4,

        /// <summary>
        /// Get the folders the user works in: their own and those shared with them (the recorder's folder picker).
        /// </summary>
        Personal = 5
    }
}

namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Describes an action performed on a model.
    /// </summary>
    public enum ModelAction
    {
        /// <summary>
        /// Returns one item that matches the given identifier.
        /// </summary>
        ReadByIdentifier,

        /// <summary>
        /// Returns a group of items that match certain criteria.
        /// </summary>
        Read,

        /// <summary>
        /// Creates a new item.
        /// </summary>
        Create,

        /// <summary>
        /// Modifies the state of an existing item.
        /// </summary>
        Update,

        /// <summary>
        /// Deletes an item.
        /// </summary>
        Delete
    }
}

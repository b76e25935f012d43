namespace Talmevel.Data.Public.Models
{
    /// <summary>
    /// Common non-standard methods for <see cref="ModelAction"/> type values
    /// </summary>
    public static class ModelActionExtensions
    {
        /// <summary>
        /// Tests if action is a read operation
        /// </summary>
        /// <param name="action">Action being performed.</param>
        /// <returns><b>true</b> if read like operation, otherwise <b>false</b></returns>
        public static bool IsReadOperation(this ModelAction action)
        {
            // Reading one item by its identifier and reading a group of items are both reads.
            return action == ModelAction.ReadByIdentifier || action == ModelAction.Read;
        }

        /// <summary>
        /// Tests if action is a write
        /// </summary>
        /// <param name="action">Action being performed.</param>
        /// <returns>True if write like operation (Create, Update, or Delete), otherwise False.</returns>
        public static bool IsWriteOperation(this ModelAction action)
        {
            // Everything that is not read-like counts as a write, so any new ModelAction value
            // becomes a write unless it is added to IsReadOperation.
            return !action.IsReadOperation();
        }
    }
}

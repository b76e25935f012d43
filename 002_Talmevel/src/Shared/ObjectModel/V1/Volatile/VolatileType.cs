#region Imports


#endregion

namespace Talmevel.Shared.ObjectModel.V1.Volatile
{
    /// <summary>
    ///     Describes what type of volatile object this is.
    /// </summary>
    public enum VolatileType
    {
        /// <summary>
        ///     This is a collection of 0 .. N other objects
        /// </summary>
        Collection,

        /// <summary>
        ///     This is a proper scalar type
        /// </summary>
        ComputedProperty,

        /// <summary>
        ///     This is a proper scalar type
        /// </summary>
        Property,

        /// <summary>
        ///     This is a 1:1 reference to another object
        /// </summary>
        Reference
    }
}

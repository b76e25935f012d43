#region Imports

#endregion

namespace Talmevel.Shared.ObjectModel.V1.Validation
{
    /// <summary>
    /// What auto validation does when a value is invalid.
    /// </summary>
    public enum AutoValidationType
    {
        /// <summary>
        ///     Don't auto validate.
        /// </summary>
        Off,

        /// <summary>
        ///     Reject bad values.
        /// </summary>
        Reject,

        /// <summary>
        ///     Don't set bad values. Throw an exception.
        /// </summary>
        Throw
    }
}

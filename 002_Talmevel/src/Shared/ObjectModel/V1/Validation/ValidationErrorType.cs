#region Documentation

#endregion

namespace Talmevel.Shared.ObjectModel.V1.Validation
{
    /// <summary>
    /// Reasons a validation can report a failure.
    /// </summary>
    public enum ValidationErrorType
    {
        /// <summary>
        ///     Throwing an exception.
        /// </summary>
        Exception,

        /// <summary>
        ///     Trying to set in inner folder
        /// </summary>
        InvalidCutTarget,

        /// <summary>
        ///     The value was not set.
        /// </summary>
        NotSet,

        /// <summary>
        ///     The validation failed.
        /// </summary>
        OutOfRange,

        /// <summary>
        ///     A reference contained references to other things.
        /// </summary>
        ReferenceContainsOtherReferences
    }
}

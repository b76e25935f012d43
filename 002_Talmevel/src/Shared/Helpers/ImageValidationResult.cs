using System.Security.Cryptography;

namespace Talmevel.Shared.Helpers
{
    /// <summary>
    /// Contains the possible results of a validating an image.
    /// </summary>
    public enum ImageValidationResult
    {
        /// <summary>
        /// Success is 0, the default value of an unset result.
        /// </summary>
        Success,
        InvalidFile,
        InvalidDimensions
    }
}

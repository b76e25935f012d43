namespace Talmevel.Data.Public.Models
{
    using Talmevel.Data.Public.Attributes;

    /// <summary>
    /// Defines type of Session reference.
    /// </summary>
    public enum SessionReferenceType
    {
        /// <summary>
        /// The Session Reference type is Clip.
        /// </summary>
        Clip = 0,

        /// <summary>
        /// The Session Reference type is ReferenceCopy
        /// </summary>
        ReferenceCopy = 1
    }
}

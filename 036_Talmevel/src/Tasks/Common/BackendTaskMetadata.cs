/*
 * Declares an empty serializable abstract base class for derived metadata types to extend.
 */
namespace Talmevel.Tasks.Common
{
    using System;

    [Serializable]
    public abstract class BackendTaskMetadata
    {
    }
}

namespace Talmevel.Tasks.Common
{
    using System;


    // Represents the result of a backend task + metadata processing.
    [Serializable]
    public abstract class BackendTaskProcessingResult
    {
    }
}

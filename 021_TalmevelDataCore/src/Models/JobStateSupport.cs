namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Module to represent the job state support.
    /// </summary>
    public enum JobStateSupport
    {        
        /// <summary>
        /// NotSupported is first, so it is the default value.
        /// </summary>
        NotSupported,        
        Supported
    }
}

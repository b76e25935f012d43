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
        Supported,

        /// <summary>
        /// The names the service tasks use (ServiceTask, ServiceTaskTypes): None when a task states nothing (not
        /// supported, the default), Unsupported and Enabled.
        /// </summary>
        None = NotSupported,
        Unsupported = NotSupported,
        Enabled = Supported
    }
}

using System.Linq;
using System.ServiceModel;

namespace Talmevel.Shared
{
    /// <summary>
    /// Work to be run in a child process, with its result sent back to the parent.
    /// </summary>
    public interface IIsolatedProcess
    {
        /// <summary>
        /// Run the process and return a result.
        /// The return value must by serializable so that it can be returned from the child process.
        /// 
        /// Sometimes the result is an exception to be thrown in the parent. Return the exception instead
        /// of throwing it in the child, so that it gets sent back to the parent.
        /// </summary>
        object Run();
    }
}

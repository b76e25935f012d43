namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Module to represent a result from the Frontend Work action
    /// </summary>
    public enum FrontendWorkResult
    {
        /// <summary>
        /// No work was found to do
        /// </summary>
        NoWorkToDo,

        /// <summary>
        /// Work was done
        /// </summary>
        DidWork,

        /// <summary>
        /// Some form of unexpected failure was encountered
        /// </summary>
        FailureEncountered
    }
}

using System;

namespace Talmevel.Shared.ObjectModel.V1.Projects.Timelines
{
    /// <summary>
    /// Cut type
    /// </summary>
    public enum TimelineCutType : Int32
    {
        /// <summary>
        /// When a timeline references only other timelines (cut middle segment from segment in another timeline)
        /// </summary>
        Reference = 0,
        /// <summary>
        /// When a timeline references only sessions (a session for all intents and purposes) 
        /// </summary>
        Session = 1,
        /// <summary>
        /// When a timeline references a single stream. it may also reference other timelines but must have a final stream referenced by the end of the chain in order to be a stream cut.
        /// </summary>
        Stream = 2
    }
}

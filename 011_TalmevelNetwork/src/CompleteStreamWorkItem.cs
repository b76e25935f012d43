using Talmevel.Shared;

namespace Talmevel.Network
{
    /// <summary>
    /// A work item (data structure) that records information needed for the receiver to perform post-
    /// upload completion processing of a specified stream. 
    /// </summary>
    public class CompleteStreamWorkItem
    {
        /// <summary>
        /// The stream being worked on. 
        /// </summary>
        public string StreamID { get; set; }

        /// <summary> 
        /// Creates a work item. 
        /// </summary>
        /// <param name="streamID">The stream being worked on.</param>
        public CompleteStreamWorkItem(string streamID)
        {
            // No check is made here; a null stream ID is stored as given.
            StreamID = streamID;
        }

        /// <summary> 
        /// Override for background task output debugging 
        /// </summary>
        public override string ToString()
        { 
            // The value shown under the FilePath label is the stream ID. GetType() gives the
            // runtime type, so subclasses print their own name.
            return string.Format("WorkItemType: {0} FilePath: {1}",
                                 GetType().Name,
                                 StreamID);            
        }
    }
}

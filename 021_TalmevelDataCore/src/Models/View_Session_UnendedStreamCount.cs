/*
 * Data-contract row giving a session ID and the count of its unended streams.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Session_UnendedStreamCount
    {
        [DataMember]
        private int _SessionId;
        
        /// <summary>
        /// Unlike the nullable counts in the sibling session views, this count is a non-nullable
        /// int, so an unset value reads as 0 and cannot be told apart from a real zero.
        /// </summary>
        [DataMember]
        private int _UnendedStreamCount;

        [DataContract]
        public class View_Session_UnendedStreamCountExtendedProperties
        {
        }

        [DataMember]
        private View_Session_UnendedStreamCountExtendedProperties extendedProperties = new View_Session_UnendedStreamCountExtendedProperties();
        
        public View_Session_UnendedStreamCountExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            
            set
            {
                this.extendedProperties = value;
            }
        }

        /// <summary>
        /// Plain pass-through properties with no validation; negative values are stored as given.
        /// </summary>
        public int SessionId { get { return _SessionId; } set { _SessionId = value; } }
        public int UnendedStreamCount { get { return _UnendedStreamCount; } set { _UnendedStreamCount = value; } }
    }
}

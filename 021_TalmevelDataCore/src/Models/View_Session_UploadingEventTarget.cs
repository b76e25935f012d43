/*
 * Data-contract row giving a session ID and an uploading-event-target count for that session.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Session_UploadingEventTarget
    {
        [DataMember]
        private int _SessionId;
        
        /// <summary>
        /// A nullable long: null is kept distinct from 0 and is returned as is by
        /// UploadingEventTargetCount.
        /// </summary>
        [DataMember]
        private Nullable<long> _UploadingEventTargetCount;

        [DataContract]
        public class View_Session_UploadingEventTargetExtendedProperties
        {
        }

        /// <summary>
        /// The serialized state is this field plus the two above; the nested type has no members,
        /// so it adds only an empty element to the payload.
        /// </summary>
        [DataMember]
        private View_Session_UploadingEventTargetExtendedProperties extendedProperties = new View_Session_UploadingEventTargetExtendedProperties();
        
        public View_Session_UploadingEventTargetExtendedProperties ExtendedProperties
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

        public int SessionId { get { return _SessionId; } set { _SessionId = value; } }
        public Nullable<long> UploadingEventTargetCount { get { return _UploadingEventTargetCount; } set { _UploadingEventTargetCount = value; } }
    }
}

/*
 * Data-contract row giving a session ID and a primary stream count for that session.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Session_PrimaryStreamCount
    {
        [DataMember]
        private int _SessionId;
        
        /// <summary>
        /// A nullable long, so null and 0 are distinct values; null passes through the property
        /// unchanged and is never turned into 0.
        /// </summary>
        [DataMember]
        private Nullable<long> _PrimaryStreamCount;

        [DataContract]
        public class View_Session_PrimaryStreamCountExtendedProperties
        {
        }

        /// <summary>
        /// A new instance starts with an empty extension object; the setter accepts any value,
        /// including null.
        /// </summary>
        [DataMember]
        private View_Session_PrimaryStreamCountExtendedProperties extendedProperties = new View_Session_PrimaryStreamCountExtendedProperties();
        
        public View_Session_PrimaryStreamCountExtendedProperties ExtendedProperties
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
        public Nullable<long> PrimaryStreamCount { get { return _PrimaryStreamCount; } set { _PrimaryStreamCount = value; } }
    }
}

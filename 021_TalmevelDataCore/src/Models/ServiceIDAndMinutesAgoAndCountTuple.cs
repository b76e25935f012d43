/*
 * Serializable triple of a service Guid, an int MinutesAgo and an int job count, stored in private
 * [DataMember] fields behind pass-through properties with no checks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ServiceIDAndMinutesAgoAndCountTuple
    {
        [DataMember]
        private Guid _ServiceID;
        /// <summary>
        /// Plain int with no range check; zero and negative values pass through unchanged.
        /// </summary>
        [DataMember]
        private int _MinutesAgo;
        [DataMember]
        private int _JobCount;
        // extended properties
        [DataMember]
        private ServiceIDAndMinutesAgoAndCountTupleExtendedProperties extendedProperties = new ServiceIDAndMinutesAgoAndCountTupleExtendedProperties();

        /// <summary>
        /// Set by the initializer only on construction with new; after deserialization this holds
        /// what the payload carried.
        /// </summary>
        public ServiceIDAndMinutesAgoAndCountTupleExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid ServiceID
        {
            get { return _ServiceID; }
            set { _ServiceID = value; }
        }

        public int MinutesAgo
        {
            get { return _MinutesAgo; }
            set { _MinutesAgo = value; }
        }

        public int JobCount
        {
            get { return _JobCount; }
            set { _JobCount = value; }
        }

        /// <summary>
        /// Empty contract: it serializes no data.
        /// </summary>
        [DataContract]
        public class ServiceIDAndMinutesAgoAndCountTupleExtendedProperties
        {
        }
    }
}

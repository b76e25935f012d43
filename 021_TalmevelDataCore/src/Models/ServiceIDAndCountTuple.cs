/*
 * Serializable pair of a service Guid and an int job count, held in private [DataMember] fields
 * behind pass-through properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ServiceIDAndCountTuple
    {
        [DataMember]
        private Guid _ServiceID;
        /// <summary>
        /// Plain int with no range check, so zero and negative counts pass through unchanged.
        /// </summary>
        [DataMember]
        private int _JobCount;
        // extended properties
        [DataMember]
        private ServiceIDAndCountTupleExtendedProperties extendedProperties = new ServiceIDAndCountTupleExtendedProperties();

        /// <summary>
        /// Set by the initializer only on construction; after deserialization this holds what the
        /// payload carried.
        /// </summary>
        public ServiceIDAndCountTupleExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid ServiceID
        {
            get { return _ServiceID; }
            set { _ServiceID = value; }
        }

        public int JobCount
        {
            get { return _JobCount; }
            set { _JobCount = value; }
        }

        [DataContract]
        public class ServiceIDAndCountTupleExtendedProperties
        {
        }
    }
}

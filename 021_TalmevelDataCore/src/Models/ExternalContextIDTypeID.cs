/*
 * Serializable record of an external context string, an int FirstID, an int Type and a Guid
 * SecondID, held in private [DataMember] fields behind pass-through properties with no checks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ExternalContextIDTypeID
    {
        [DataMember]
        private string _ExternalContext;
        [DataMember]
        private int _FirstID;
        [DataMember]
        private int _Type;
        /// <summary>
        /// Member names follow the field names, so although this shape resembles
        /// ExternalContextIDPublicID, its members are serialized as _FirstID and _SecondID, not _ID
        /// and _PublicID.
        /// </summary>
        [DataMember]
        private Guid _SecondID;
        // extended properties
        [DataMember]
        private ExternalContextIDTypeIDExtendedProperties extendedProperties = new ExternalContextIDTypeIDExtendedProperties();

        public ExternalContextIDTypeIDExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public string ExternalContext
        {
            get { return _ExternalContext; }
            set { _ExternalContext = value; }
        }

        public int FirstID
        {
            get { return _FirstID; }
            set { _FirstID = value; }
        }

        /// <summary>
        /// Type is a plain int, not an enum, so any integer round-trips and no set of allowed
        /// values is enforced here.
        /// </summary>
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public Guid SecondID
        {
            get { return _SecondID; }
            set { _SecondID = value; }
        }

        [DataContract]
        public class ExternalContextIDTypeIDExtendedProperties
        {
        }
    }
}

/*
 * Pairs an external context string with an int ID and a Guid PublicID in a serializable contract.
 * The three values travel as private [DataMember] fields behind pass-through properties with no
 * checks, so a new instance starts with each field at its default value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ExternalContextIDPublicID
    {
        [DataMember]
        private string _ExternalContext;
        [DataMember]
        private int _ID;
        [DataMember]
        private Guid _PublicID;
        // extended properties
        [DataMember]
        private ExternalContextIDPublicIDExtendedProperties extendedProperties = new ExternalContextIDPublicIDExtendedProperties();

        /// <summary>
        /// The initializer runs only on construction, so after deserialization this holds what the
        /// payload carried.
        /// </summary>
        public ExternalContextIDPublicIDExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public string ExternalContext
        {
            get { return _ExternalContext; }
            set { _ExternalContext = value; }
        }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public Guid PublicID
        {
            get { return _PublicID; }
            set { _PublicID = value; }
        }

        [DataContract]
        public class ExternalContextIDPublicIDExtendedProperties
        {
        }
    }
}

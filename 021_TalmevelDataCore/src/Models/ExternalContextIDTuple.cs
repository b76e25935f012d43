/*
 * Serializable pair of an external context string and an int ID, stored in private [DataMember]
 * fields and exposed through pass-through properties; it has the shape of
 * ExternalContextIDPublicID without the Guid.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ExternalContextIDTuple
    {
        [DataMember]
        private string _ExternalContext;
        [DataMember]
        private int _ID;
        // extended properties
        [DataMember]
        private ExternalContextIDTupleExtendedProperties extendedProperties = new ExternalContextIDTupleExtendedProperties();

        public ExternalContextIDTupleExtendedProperties ExtendedProperties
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

        /// <summary>
        /// Empty contract: it serializes no data.
        /// </summary>
        [DataContract]
        public class ExternalContextIDTupleExtendedProperties
        {
        }
    }
}

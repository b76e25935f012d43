using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents the result of a database call that returns a single integer.
    /// </summary>
    [DataContract]
    public class IntegerOnlyResult
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private IntegerOnlyResultExtendedProperties extendedProperties = new IntegerOnlyResultExtendedProperties();

        /// <summary>
        /// Backing data member for the Result property
        /// </summary>
        [DataMember]
        private int _Result;

        /// <summary>
        /// Holds additional properties for the result
        /// </summary>
        [DataContract]
        public class IntegerOnlyResultExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property
        /// </summary>
        public IntegerOnlyResultExtendedProperties ExtendedProperties
        {
            // May be null after DataContractSerializer deserialization, because field initializers
            // are skipped.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get accessor for the Result property
        /// </summary>
        public int Result
        {
            // Zero is also the default, so an unset result cannot be told apart from a real zero.
            get { return _Result; }
            set { _Result = value; }
        }
    }
}

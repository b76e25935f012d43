/*
 * Carries an invocation context, a context type and a course identifier, as a data contract. Its
 * private fields are the serialized members, so the serializer bypasses the pass-through
 * properties.
 */
using Talmevel.Common.Enums;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class InvocationContext
    {
        [DataMember]
        private InvocationContextType _InvocationContextType;
        /// <summary>
        /// This is a plain string with no checks, so null, empty or any text is stored as given.
        /// The serialized name comes from this field, not from the lower-case property.
        /// </summary>
        [DataMember]
        private string _courseId;
        [DataMember]
        private InvocationContextExtendedProperties extendedProperties = new InvocationContextExtendedProperties();
        public InvocationContextExtendedProperties ExtendedProperties
        {
            get
            { return extendedProperties; }
            set
            { extendedProperties = value; }
        }

        public InvocationContextType InvocationContextType
        {
            get
            {
                return _InvocationContextType;
            }
            set
            {
                _InvocationContextType = value;
            }
        }

        public string courseId
        {
            get
            {
                return _courseId;
            }
            set
            {
                _courseId = value;
            }
        }

        /// <summary>
        /// This type has no members, so it round-trips as an empty element.
        /// </summary>
        [DataContract]
        public class InvocationContextExtendedProperties
        {
            public InvocationContextExtendedProperties()
            {
            }
        }
    }
}

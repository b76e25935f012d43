/*
 * Serializable department record with a public Guid and a nested object holding the session group
 * name and id, the web logo URL and the accent color. The private fields are the serialized
 * members.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class Department
    {
        [DataMember]
        private Guid _PublicId;

        /// <summary>
        /// Starts as an empty object so a new Department exposes ExtendedProperties without a null
        /// check. The setter can still replace it with null.
        /// </summary>
        [DataMember]
        private DepartmentExtendedProperties extendedProperties = new DepartmentExtendedProperties();
        public DepartmentExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        /// <summary>
        /// The properties carry the DataMember attribute, so under this DataContract each of them is
        /// serialized.
        /// </summary>
        [DataContract]
        public class DepartmentExtendedProperties
        {
            [DataMember]
            public string SessionGroupName { get; set; }

            [DataMember]
            public Guid SessionGroupPublicId { get; set; }

            [DataMember]
            public string WebLogoUrl { get; set; }

            [DataMember]
            public string AccentColor { get; set; }
        }
    }
}

namespace Talmevel.Data.Core.Models
{
    using System.Runtime.Serialization;

    using Talmevel.Data.Public;
    /// <summary>
    /// Access list record; only ObjectType and the empty extended properties are serialized.
    /// </summary>
    [DataContract]

    public class Acl
    {
        [DataMember]
        private ObjectType _ObjectType;
        /// <summary>
        /// Internal data related to data, persistence, etc.  It could disappear in a future release, so don't write code depending on it.
        /// </summary>
        [DataMember]
        private AclExtendedProperties extendedProperties = new AclExtendedProperties();

        public AclExtendedProperties ExtendedProperties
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

        public ObjectType ObjectType
        {
            get
            {
                return this._ObjectType;
            }
            set
            {
                this._ObjectType = value;
            }
        }

        [DataContract]
        public class AclExtendedProperties
        {
        }
    }
}

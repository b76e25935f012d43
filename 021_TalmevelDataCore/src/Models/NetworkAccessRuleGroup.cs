using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    ///     This class is the PDO which stores Network Access Rule group information.
    /// </summary>
    /// <remarks>
    ///     Last Modified - 09/17/2018
    /// </remarks>
    [DataContract]
    public class NetworkAccessRuleGroup
    {
        /// <summary>
        /// Serialization goes through the backing fields marked with DataMember below, not through
        /// these properties.
        /// </summary>
        public NetworkAccessRuleGroupExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// The ID of the object.
        /// </summary>
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        /// <summary>
        /// The public ID of the object
        /// </summary>
        public System.Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        /// <summary>
        /// The affiliation ID of the object.
        /// </summary>
        public int AffiliationId
        {
            get { return _AffiliationId; }
            set { _AffiliationId = value; }
        }

        /// <summary>
        /// The friendly name of the Network Access Rule Group.
        /// </summary>
        public string FriendlyName
        {
            get { return _FriendlyName; }
            set { _FriendlyName = value; }
        }

        public bool Editable
        {
            get { return _Editable; }
            set { _Editable = value; }
        }

        /// <summary>
        /// Under DataContract only members marked DataMember are serialized, so a new property
        /// needs its backing field marked here or it will not cross the wire.
        /// </summary>
        [DataMember]
        private long _Id;

        [DataMember]
        private System.Guid _PublicId;

        [DataMember]
        private int _AffiliationId;

        [DataMember]
        private string _FriendlyName;

        [DataMember]
        private bool _Editable;

        /// <summary>
        /// Set to an empty instance by the initializer, so a newly constructed group never returns
        /// null from ExtendedProperties unless a caller sets it to null.
        /// </summary>
        [DataMember]
        private NetworkAccessRuleGroupExtendedProperties extendedProperties = new NetworkAccessRuleGroupExtendedProperties();

        [DataContract]
        public class NetworkAccessRuleGroupExtendedProperties
        {
            /// <summary>
            /// Both fields have DataMember inside a DataContract class, so Rules and IsDefault are
            /// included when this nested object is serialized.
            /// </summary>
            [DataMember]
            public IList<NetworkAccessRule> Rules;
            [DataMember]
            public bool? IsDefault;
        }
    }
}

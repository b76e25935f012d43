/*
 * Holds one access entry as a serializable object: a public ID plus a nested property bag that
 * describes the group or user receiving access and the item being reached. The outer class exposes
 * that bag twice, once typed for direct callers and once through IAccess as the narrower
 * IAccessItemInformation view, and both paths return the same instance.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Data;
    using Talmevel.Data.Public.Models;

    [DataContract]
    public class AccessEntry : IAccess
    {
        [DataMember]
        private Guid _PublicId;

        [DataMember]
        private AccessEntryExtendedProperties extendedProperties = new AccessEntryExtendedProperties();

        /// <summary>
        /// Explicit interface member, so it is reachable only through an IAccess reference; it
        /// forwards to the public property rather than the field, so a bag swapped in through the
        /// setter is what interface callers see too.
        /// </summary>
        IAccessItemInformation IAccess.ExtendedProperties
        {
            get { return ExtendedProperties; }
        }

        public AccessEntryExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        public Guid PublicId
        {
            get { return _PublicId; }
            set
            {
                _PublicId = value;
            }
        }

        [DataContract]
        public class AccessEntryExtendedProperties : IGroupReceiverInformation, IUserReceiverInformation, IAccessItemInformation
        {
            public Guid? GroupId { get; set; }
            public BuiltInGroupType? BuiltInGroupType { get; set; }
            public string GroupName { get; set; }
            public string GroupProviderName { get; set; }

            public Guid? UserId { get; set; }
            public string UserKey { get; set; }

            /// <summary>
            /// If the group is SystemDefault type then there will also be an associated SystemDefaultRolePackage
            /// </summary>
            public SystemDefaultRolePackage? SystemDefaultRolePackage { get; set; }

            public Guid AccessItemId { get; set; }
            public ObjectType AccessItemType { get; set; }
            public string AccessItemName { get; set; }
            public Guid AccessItemParentId { get; set; }
            public string AcessItemParentName { get; set; }
            public AclRoleType? Role { get; set; }
            public bool IsEditable { get; set; }
            public PlayableObjectType? PlayableObjectType { get; set; }
        }
    }
}

/*
 * Pairs a source and a target session public id with an old and a new prefix string as a data
 * contract. Only the [DataMember] private fields are serialized, and the accessors pass values
 * through without checks, so equal source and target ids or null prefixes are stored as given.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class MergeTask
    {
        /// <summary>
        /// This is built empty only for instances created with new; deserialization bypasses this
        /// initializer.
        /// </summary>
        [DataMember]
        private MergeTaskExtendedProperties extendedProperties = new MergeTaskExtendedProperties();

        public MergeTaskExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        [DataContract]
        public class MergeTaskExtendedProperties
        {}
        [DataMember]
        private Guid _SourceSessionPublicId;

        public Guid SourceSessionPublicId
        {
            get { return _SourceSessionPublicId; }
            set { _SourceSessionPublicId = value; }
        }

        [DataMember]
        private Guid _TargetSessionPublicId;

        public Guid TargetSessionPublicId
        {
            get { return _TargetSessionPublicId; }
            set { _TargetSessionPublicId = value; }
        }

             [DataMember]
        private string _OldPrefix;

        public string OldPrefix
        {
            get { return _OldPrefix; }
            set { _OldPrefix = value; }
        }

        [DataMember]
        private string _NewPrefix;

        public string NewPrefix
        {
            get { return _NewPrefix; }
            set { _NewPrefix = value; }
        }
    }
}

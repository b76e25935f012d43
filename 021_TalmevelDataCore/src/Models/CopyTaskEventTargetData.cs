/*
 * Pairs the old and new identity of one event target touched by a copy: a type id, then for each
 * side a public id, an optional file id and a content store key. It is a data contract serialized
 * through its private fields, with pass-through properties.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class CopyTaskEventTargetData
    {
        [DataMember]
        private int _EventTargetTypeId;
        [DataMember]
        private Guid _OldPublicId;
        /// <summary>
        /// File ids are nullable while public ids are not, so either side may lack a file id. The
        /// old and new halves are set independently, and nothing here requires them to match in
        /// shape.
        /// </summary>
        [DataMember]
        private Guid? _OldFileId;
        [DataMember]
        private string _OldContentStoreKey;
        [DataMember]
        private Guid _NewPublicId;
        [DataMember]
        private Guid? _NewFileId;
        [DataMember]
        private string _NewContentStoreKey;
	
	    [DataMember]
		private CopyTaskEventTargetDataExtendedProperties extendedProperties =     new CopyTaskEventTargetDataExtendedProperties();
		public CopyTaskEventTargetDataExtendedProperties ExtendedProperties
		{
			get
			{
				return extendedProperties;
			}
			set
			{
				extendedProperties = value;
			}
		}
		public int EventTargetTypeId
		{
			get
			{
				return _EventTargetTypeId;
			}
			set
			{
				_EventTargetTypeId = value;
			}
		}
		public Guid OldPublicId
		{
			get
			{
				return _OldPublicId;
			}
			set
			{
				_OldPublicId = value;
			}
		}
		public Guid? OldFileId
		{
			get
			{
				return _OldFileId;
			}
			set
			{
				_OldFileId = value;
			}
		}
		public string OldContentStoreKey
		{
			get
			{
				return _OldContentStoreKey;
			}
			set
			{
				_OldContentStoreKey = value;
			}
		}
		public Guid NewPublicId
		{
			get
			{
				return _NewPublicId;
			}
			set
			{
				_NewPublicId = value;
			}
		}
		public Guid? NewFileId
		{
			get
			{
				return _NewFileId;
			}
			set
			{
				_NewFileId = value;
			}
		}
		public string NewContentStoreKey
		{
			get
			{
				return _NewContentStoreKey;
			}
			set
			{
				_NewContentStoreKey = value;
			}
		}



		[DataContract]
		public class CopyTaskEventTargetDataExtendedProperties
		{
		}
	}
}

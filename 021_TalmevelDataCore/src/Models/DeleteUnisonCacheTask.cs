/*
 * Carries a numeric id, session and stream public ids and a content store id for a Unison cache
 * deletion task, serialized as a data contract through its private fields.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class DeleteUnisonCacheTask
    {
        [DataMember]
        private long _Id;
        [DataMember]
        private Guid _SessionPublicId;
        /// <summary>
        /// Session and stream ids are separate Guids. An unset Guid serializes as Guid.Empty and an
        /// unset ContentStoreId as 0; the properties reject neither.
        /// </summary>
        [DataMember]
        private Guid _StreamPublicId;
        [DataMember]
        private int _ContentStoreId;
	
	    [DataMember]
		private DeleteUnisonCacheTaskExtendedProperties extendedProperties =     new DeleteUnisonCacheTaskExtendedProperties();
		public DeleteUnisonCacheTaskExtendedProperties ExtendedProperties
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
		public long Id
		{
			get
			{
				return _Id;
			}
			set
			{
				_Id = value;
			}
		}
		public Guid SessionPublicId
		{
			get
			{
				return _SessionPublicId;
			}
			set
			{
				_SessionPublicId = value;
			}
		}
		public Guid StreamPublicId
		{
			get
			{
				return _StreamPublicId;
			}
			set
			{
				_StreamPublicId = value;
			}
		}
		public int ContentStoreId
		{
			get
			{
				return _ContentStoreId;
			}
			set
			{
				_ContentStoreId = value;
			}
		}



		[DataContract]
		public class DeleteUnisonCacheTaskExtendedProperties
		{
		}
	}
}

/*
 * Describes a bulk copy of a source folder into a target affiliation under a transaction mode, as
 * a data contract serialized through its private fields, with properties that pass values straight
 * through.
 */
using Talmevel.Data.Public.Models;

using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class BulkCopyFolderToSiteTask
    {
        [DataMember]
        private Guid _SourceFolderPublicId;
        [DataMember]
        private int _TargetAffiliationId;
        /// <summary>
        /// The type is fully qualified because, inside this class, the simple name TransactionMode
        /// binds to the property of that name, and BulkCopyFolderToSiteTask binds to this class
        /// rather than to the imported class of the same name.
        /// </summary>
        [DataMember]
        private Talmevel.Data.Public.Models.BulkCopyFolderToSiteTask.TransactionMode _TransactionMode;
	
	    [DataMember]
		private BulkCopyFolderToSiteTaskExtendedProperties extendedProperties = new BulkCopyFolderToSiteTaskExtendedProperties();
		public BulkCopyFolderToSiteTaskExtendedProperties ExtendedProperties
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
		public Guid SourceFolderPublicId
		{
			get
			{
				return _SourceFolderPublicId;
			}
			set
			{
				_SourceFolderPublicId = value;
			}
		}
		public int TargetAffiliationId
		{
			get
			{
				return _TargetAffiliationId;
			}
			set
			{
				_TargetAffiliationId = value;
			}
		}
		public Talmevel.Data.Public.Models.BulkCopyFolderToSiteTask.TransactionMode TransactionMode
		{
			get
			{
				return _TransactionMode;
			}
			set
			{
				_TransactionMode = value;
			}
		}



		[DataContract]
		public class BulkCopyFolderToSiteTaskExtendedProperties
		{
		}
	}
}

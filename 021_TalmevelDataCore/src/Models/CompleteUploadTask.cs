/*
 * Holds a numeric id plus user, upload and session Guids for an upload-completion task, as a data
 * contract serialized through its private fields.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class CompleteUploadTask
    {
        [DataMember]
        private long _Id;
        [DataMember]
        private Guid _UserId;
        [DataMember]
        private Guid _UploadPublicId;
        [DataMember]
        private Guid _SessionPublicId;
	
	    /// <summary>
	    /// The initializer gives a newly constructed task a non-null extension object.
	    /// DataContractSerializer does not run field initializers when deserializing, so this field
	    /// is null if the payload omits it.
	    /// </summary>
	    [DataMember]
		private CompleteUploadTaskExtendedProperties extendedProperties = new CompleteUploadTaskExtendedProperties();
		public CompleteUploadTaskExtendedProperties ExtendedProperties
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
		public Guid UserId
		{
			get
			{
				return _UserId;
			}
			set
			{
				_UserId = value;
			}
		}
		public Guid UploadPublicId
		{
			get
			{
				return _UploadPublicId;
			}
			set
			{
				_UploadPublicId = value;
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



		[DataContract]
		public class CompleteUploadTaskExtendedProperties
		{
		}
	}
}

/*
 * Describes one upload and its processing state as a serializable data contract. Each property
 * passes straight through to a private [DataMember] field with no validation. The state, stream
 * type and upload type are held in the UploadStatus, StreamType and UploadType types. The Unison
 * access point and the user agent id are nullable, so null can stand apart from a real value.
 * Integer fields such as the job priority and the content store id read as 0 when never set.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for Upload item.
    /// </summary>
	[DataContract]
	public class Upload
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public UploadExtendedProperties ExtendedProperties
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

		#region Private Members
        /// <summary>
        /// The initializer runs only on construction with new. Deserialization sets this field from
        /// the payload, and the setter accepts null.
        /// </summary>
        [DataMember]
        private UploadExtendedProperties extendedProperties = new UploadExtendedProperties();
		[DataMember]
		private Guid _PublicId;
		[DataMember]
		private String _UploadTarget;
		[DataMember]
		private UploadStatus _State;
		[DataMember]
		private String _Message;
		/// <summary>
		/// A null stream start time means none was given. Any value is stored as given.
		/// </summary>
		[DataMember]
		private Double? _StreamStartTime;
		[DataMember]
		private StreamType _StreamType;
		[DataMember]
		private UploadType _UploadType;
		/// <summary>
		/// These integers are non-nullable. An unset value or one absent from the payload reads as
		/// 0, and no range is enforced.
		/// </summary>
		[DataMember]
		private Int32 _UnisonJobPriority;
		[DataMember]
		private Int32 _ContentStoreId;
		[DataMember]
		private String _UserFilename;
		/// <summary>
		/// The access point type comes from the Talmevel.Server.Services namespace and is nullable,
		/// so an upload can carry no access point.
		/// </summary>
		[DataMember]
		private Talmevel.Server.Services.UnisonAccessPoint? _UnisonAccessPoint;
		[DataMember]
		private Int32? _UserAgentId;

		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="Upload"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class UploadExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public Guid PublicId
		{
			get { return _PublicId; }
			set { _PublicId = value; }
		}
		
		public String UploadTarget
		{
			get { return _UploadTarget; }
			set { _UploadTarget = value; }
		}
		
		public UploadStatus State
		{
			get { return _State; }
			set { _State = value; }
		}
		
		public String Message
		{
			get { return _Message; }
			set { _Message = value; }
		}
		
		public Double? StreamStartTime
		{
			get { return _StreamStartTime; }
			set { _StreamStartTime = value; }
		}

		/// <summary>
		/// The property has the same name as its type, StreamType. C# allows this, and inside the
		/// class a bare StreamType resolves to the type or to the property depending on how it is
		/// used.
		/// </summary>
		public StreamType StreamType
		{
			get { return _StreamType; }
			set { _StreamType = value; }
		}
		
		public UploadType UploadType
		{
			get { return _UploadType; }
			set { _UploadType = value; }
		}
		
		public Int32 UnisonJobPriority
		{
			get { return _UnisonJobPriority; }
			set { _UnisonJobPriority = value; }
		}
		
		public Int32 ContentStoreId
		{
			get { return _ContentStoreId; }
			set { _ContentStoreId = value; }
		}
		
		public String UserFilename
		{
			get { return _UserFilename; }
			set { _UserFilename = value; }
		}
		
		public Talmevel.Server.Services.UnisonAccessPoint? UnisonAccessPoint
		{
			get { return _UnisonAccessPoint; }
			set { _UnisonAccessPoint = value; }
		}
		
		public Int32? UserAgentId
		{
			get { return _UserAgentId; }
			set { _UserAgentId = value; }
		}
		
		#endregion //Public Properties
	}
}

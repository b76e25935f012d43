/*
 * Records a session-to-session copy: the source and target session public ids, whether
 * reprocessing is required, which encodes were enabled, an optional source content store id and an
 * optional deferred flag. Values are kept in private DataMember fields and exposed through
 * pass-through properties.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class CopyTask
    {
        /// <summary>
        /// An unset Guid here is Guid.Empty, not null.
        /// </summary>
        [DataMember]
        private Guid _SourceSessionPublicID;
        [DataMember]
        private Guid _TargetSessionPublicID;
        [DataMember]
        private bool _ReprocessRequired;
        [DataMember]
        private bool _PodcastEncodeWasEnabled;
        [DataMember]
        private bool _TabletEncodeWasEnabled;
        /// <summary>
        /// These two fields are nullable, so unlike the plain bool and Guid fields they can tell
        /// "not supplied" (null) apart from 0 or false. Readers must handle null, and a payload
        /// that omits them deserializes to null.
        /// </summary>
        [DataMember]
        private int? _SourceSessionContentStoreId;
        [DataMember]
        private bool? _IsDeferredCopy;
	
	    [DataMember]
		private CopyTaskExtendedProperties extendedProperties = new CopyTaskExtendedProperties();
		public CopyTaskExtendedProperties ExtendedProperties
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
		public Guid SourceSessionPublicID
		{
			get
			{
				return _SourceSessionPublicID;
			}
			set
			{
				_SourceSessionPublicID = value;
			}
		}
		public Guid TargetSessionPublicID
		{
			get
			{
				return _TargetSessionPublicID;
			}
			set
			{
				_TargetSessionPublicID = value;
			}
		}
		public bool ReprocessRequired
		{
			get
			{
				return _ReprocessRequired;
			}
			set
			{
				_ReprocessRequired = value;
			}
		}
		public bool PodcastEncodeWasEnabled
		{
			get
			{
				return _PodcastEncodeWasEnabled;
			}
			set
			{
				_PodcastEncodeWasEnabled = value;
			}
		}
		public bool TabletEncodeWasEnabled
		{
			get
			{
				return _TabletEncodeWasEnabled;
			}
			set
			{
				_TabletEncodeWasEnabled = value;
			}
		}
		public int? SourceSessionContentStoreId
		{
			get
			{
				return _SourceSessionContentStoreId;
			}
			set
			{
				_SourceSessionContentStoreId = value;
			}
		}
		public bool? IsDeferredCopy
		{
			get
			{
				return _IsDeferredCopy;
			}
			set
			{
				_IsDeferredCopy = value;
			}
		}



		[DataContract]
		public class CopyTaskExtendedProperties
		{
		}
	}
}

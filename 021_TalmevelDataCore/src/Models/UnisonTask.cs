/*
 * Carries the inputs of one Unison task. These are ids for the task, user and entity; a start time
 * and whether it is relative; the stream type; input, source and manifest file names; a content
 * store id; and an optional import job state, trusted-provider flag, access point and user agent
 * id. Every value lives in a private DataMember field behind a pass-through property, so the field
 * names make up the serialized contract.
 */
using System;
using System.Runtime.Serialization;

using Talmevel;
using Talmevel.Data;
using Talmevel.Import;
using Talmevel.Server.Services;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class UnisonTask
    {
        [DataMember]
        private long _Id;
        [DataMember]
        private Guid _UserId;
        [DataMember]
        private Guid _EntityId;
        /// <summary>
        /// StartTime is a plain double with no unit or range enforced here. StartTimeIsRelative is
        /// stored separately, and the setter does not consult it.
        /// </summary>
        [DataMember]
        private double _StartTime;
        [DataMember]
        private StreamType _StreamType;
        [DataMember]
        private string _InputFile;
        [DataMember]
        private int _ContentStoreId;
        [DataMember]
        private bool _StartTimeIsRelative;
        [DataMember]
        private string _SourceFilename;
        /// <summary>
        /// These four nullable fields let a payload leave their values out. Missing values
        /// deserialize to null, which readers must treat as absent rather than as a default enum
        /// value, false or 0.
        /// </summary>
        [DataMember]
        private JobState? _ImportJobState;
        [DataMember]
        private bool? _TrustedProvider;
        [DataMember]
        private string _ManifestFile;
        [DataMember]
        private UnisonAccessPoint? _UnisonAccessPoint;
        [DataMember]
        private int? _UserAgentId;
	
	    /// <summary>
	    /// Renaming any DataMember field in this class changes its serialized name, so data written
	    /// before the rename no longer fills it.
	    /// </summary>
	    [DataMember]
		private UnisonTaskExtendedProperties extendedProperties = new UnisonTaskExtendedProperties();
		public UnisonTaskExtendedProperties ExtendedProperties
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
		public Guid EntityId
		{
			get
			{
				return _EntityId;
			}
			set
			{
				_EntityId = value;
			}
		}
		public double StartTime
		{
			get
			{
				return _StartTime;
			}
			set
			{
				_StartTime = value;
			}
		}
		public StreamType StreamType
		{
			get
			{
				return _StreamType;
			}
			set
			{
				_StreamType = value;
			}
		}
		public string InputFile
		{
			get
			{
				return _InputFile;
			}
			set
			{
				_InputFile = value;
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
		public bool StartTimeIsRelative
		{
			get
			{
				return _StartTimeIsRelative;
			}
			set
			{
				_StartTimeIsRelative = value;
			}
		}
		public string SourceFilename
		{
			get
			{
				return _SourceFilename;
			}
			set
			{
				_SourceFilename = value;
			}
		}
		public JobState? ImportJobState
		{
			get
			{
				return _ImportJobState;
			}
			set
			{
				_ImportJobState = value;
			}
		}
		public bool? TrustedProvider
		{
			get
			{
				return _TrustedProvider;
			}
			set
			{
				_TrustedProvider = value;
			}
		}
		public string ManifestFile
		{
			get
			{
				return _ManifestFile;
			}
			set
			{
				_ManifestFile = value;
			}
		}
		public UnisonAccessPoint? UnisonAccessPoint
		{
			get
			{
				return _UnisonAccessPoint;
			}
			set
			{
				_UnisonAccessPoint = value;
			}
		}
		public int? UserAgentId
		{
			get
			{
				return _UserAgentId;
			}
			set
			{
				_UserAgentId = value;
			}
		}



		[DataContract]
		public class UnisonTaskExtendedProperties
		{
		}
	}
}

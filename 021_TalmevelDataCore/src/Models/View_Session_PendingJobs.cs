using System;
using System.Runtime.Serialization;
using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Data contract for View_Session_PendingJobs item.
    /// </summary>
	[DataContract]
	public class View_Session_PendingJobs
	{
        /// <summary>
        /// ExtendedProperties object for this DataContract type.
        /// </summary>
        public View_Session_PendingJobsExtendedProperties ExtendedProperties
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
        /// After deserialization this holds whatever the payload carried.
        /// </summary>
        [DataMember]
        private View_Session_PendingJobsExtendedProperties extendedProperties = new View_Session_PendingJobsExtendedProperties();
		/// <summary>
		/// Session and job ids are plain integers; a row pairs one session with one job.
		/// </summary>
		[DataMember]
		private Int32 _SessionId;
		[DataMember]
		private Int32 _JobId;
		/// <summary>
		/// Non-nullable Guid; an unset value is Guid.Empty, not null.
		/// </summary>
		[DataMember]
		private Guid _JobServiceId;
		/// <summary>
		/// Status is a raw integer rather than an enum, so values are not checked against any
		/// defined set here.
		/// </summary>
		[DataMember]
		private Int32 _JobStatus;
		#endregion //Private Members


        /// <summary>
        /// DataContract for the properties of <see cref="View_Session_PendingJobs"/> that it either
        /// does not contain or that the compiled binary currently cannot find.
        /// </summary>
        [DataContract]
        public class View_Session_PendingJobsExtendedProperties
        {
	    }
	
		#region Public Properties
		
		public Int32 SessionId
		{
			get { return _SessionId; }
			set { _SessionId = value; }
		}
		
		public Int32 JobId
		{
			get { return _JobId; }
			set { _JobId = value; }
		}
		
		public Guid JobServiceId
		{
			get { return _JobServiceId; }
			set { _JobServiceId = value; }
		}
		
		public Int32 JobStatus
		{
			get { return _JobStatus; }
			set { _JobStatus = value; }
		}
		
		#endregion //Public Properties
	}
}

/*
 * Job is a serializable data contract whose state lives entirely in private DataMember fields, and
 * each public property is only a wrapper over one of them. Because the serializer reads and writes
 * those fields directly, property logic is skipped during serialization. The DateTime properties
 * therefore repeat their UTC normalization in both getter and setter. Reading a value back after
 * deserialization gives the same Kind as assigning it would.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Job data contract used to transport data related to one job.
    /// </summary>
    /// <remarks>
    /// This class is a hand refactor of Task.cs in PAS.Data project, and primarily replicates 
    /// the Task object.
    /// </remarks>
    [DataContract]
    public class Job
    {
        /// <summary>
        /// This nested contract declares no members, so it serializes as an empty object.
        /// </summary>
        [DataContract]
        public class JobExtendedProperties
        {
        }

        /// <summary>
        /// The setter accepts null and stores it as is, replacing the empty instance created by the
        /// field initializer.
        /// </summary>
        public JobExtendedProperties ExtendedProperties { get { return extendedProperties; } set { extendedProperties = value; } }
        public System.Guid PublicID { get { return _PublicID; } set { _PublicID = value; } }
        public System.Guid trackingID { get { return _trackingID; } set { _trackingID = value; } }
        public System.Guid serviceID { get { return _serviceID; } set { _serviceID = value; } }
        public Talmevel.Data.TaskState status { get { return _status; } set { _status = value; } }
        /// <summary>
        /// SpecifyKind only relabels an Unspecified value and never shifts the clock. For example,
        /// an Unspecified 10:00 reads back as 10:00 Utc. A Local value is left as Local and is not
        /// converted. The getter repeats the setter's check because a deserialized _taskIssued
        /// arrives without going through the setter.
        /// </summary>
        public System.DateTime taskIssued { get { if (_taskIssued.Kind == DateTimeKind.Unspecified) { _taskIssued = DateTime.SpecifyKind(_taskIssued, DateTimeKind.Utc); } return _taskIssued; } set { _taskIssued = value; if (_taskIssued.Kind == DateTimeKind.Unspecified) { _taskIssued = DateTime.SpecifyKind(_taskIssued, DateTimeKind.Utc); } } }
        /// <summary>
        /// Same UTC relabelling as taskIssued, applied only when a value is present; null passes
        /// through unchanged.
        /// </summary>
        public System.Nullable<System.DateTime> taskCheckedOut { get { if (_taskCheckedOut.HasValue == true) { if (_taskCheckedOut.Value.Kind == System.DateTimeKind.Unspecified) { _taskCheckedOut = System.DateTime.SpecifyKind(_taskCheckedOut.Value, System.DateTimeKind.Utc); } } return _taskCheckedOut; } set { _taskCheckedOut = value; if (_taskCheckedOut.HasValue == true) { if (_taskCheckedOut.Value.Kind == System.DateTimeKind.Unspecified) { _taskCheckedOut = System.DateTime.SpecifyKind(_taskCheckedOut.Value, System.DateTimeKind.Utc); } } } }
        /// <summary>
        /// Same get-and-set normalization as taskIssued, so deserialized and assigned values both
        /// come back with Kind Utc.
        /// </summary>
        public System.DateTime taskUpdated { get { if (_taskUpdated.Kind == DateTimeKind.Unspecified) { _taskUpdated = DateTime.SpecifyKind(_taskUpdated, DateTimeKind.Utc); } return _taskUpdated; } set { _taskUpdated = value; if (_taskUpdated.Kind == DateTimeKind.Unspecified) { _taskUpdated = DateTime.SpecifyKind(_taskUpdated, DateTimeKind.Utc); } } }
        public System.Xml.Linq.XElement data { get { return _data; } set { _data = value; } }
        /// <summary>
        /// retryCount reads and writes _attemptCount. The field's name, not the property's, is what
        /// the DataMember attribute puts on the wire.
        /// </summary>
        public int retryCount { get { return _attemptCount; } set { _attemptCount = value; } }
        public int priority { get { return _priority; } set { _priority = value; } }
        /// <summary>
        /// Same nullable UTC relabelling as taskCheckedOut; null stays null.
        /// </summary>
        public System.Nullable<System.DateTime> scheduledStartTime { get { if (_scheduledStartTime.HasValue == true) { if (_scheduledStartTime.Value.Kind == System.DateTimeKind.Unspecified) { _scheduledStartTime = System.DateTime.SpecifyKind(_scheduledStartTime.Value, System.DateTimeKind.Utc); } } return _scheduledStartTime; } set { _scheduledStartTime = value; if (_scheduledStartTime.HasValue == true) { if (_scheduledStartTime.Value.Kind == System.DateTimeKind.Unspecified) { _scheduledStartTime = System.DateTime.SpecifyKind(_scheduledStartTime.Value, System.DateTimeKind.Utc); } } } }
        public System.Nullable<int> subState { get { return _subState; } set { _subState = value; } }
        public System.Nullable<float> progress { get { return _progress; } set { _progress = value; } }
        public string MachineName { get { return _MachineName; } set { _MachineName = value; } }
        public TaskQueueState TaskQueueState { get { return _TaskQueueState; } set { _TaskQueueState = value; } }
        public JobStateSupport? PreProcessingSupported { get { return _PreProcessingSupported; } set { _PreProcessingSupported = value; } }
        public JobStateSupport? PostProcessingSupported { get { return _PostProcessingSupported; } set { _PostProcessingSupported = value; } }

        /// <summary>
        /// The field initializer gives new Job instances a non-null ExtendedProperties. The
        /// serializer fills this field directly when it reads a Job.
        /// </summary>
        [DataMember]
        private JobExtendedProperties extendedProperties = new JobExtendedProperties();

        [DataMember]
        private System.Guid _PublicID;

        [DataMember]
        private System.Guid _trackingID;

        [DataMember]
        private System.Guid _serviceID;

        [DataMember]
        private Talmevel.Data.TaskState _status;

        [DataMember]
        private System.DateTime _taskIssued;

        [DataMember]
        private System.Nullable<System.DateTime> _taskCheckedOut;

        [DataMember]
        private System.DateTime _taskUpdated;

        /// <summary>
        /// The XElement payload is serialized as a data member along with the other fields; its
        /// content is not examined anywhere in this class.
        /// </summary>
        [DataMember]
        private System.Xml.Linq.XElement _data;

        [DataMember]
        private int _attemptCount;

        [DataMember]
        private int _priority;

        [DataMember]
        private System.Nullable<System.DateTime> _scheduledStartTime;

        [DataMember]
        private System.Nullable<int> _subState;

        [DataMember]
        private System.Nullable<float> _progress;

        [DataMember]
        private string _MachineName;

        [DataMember]
        private TaskQueueState _TaskQueueState;

        /// <summary>
        /// The two processing-support values are nullable, so null stays distinct from every
        /// JobStateSupport value.
        /// </summary>
        [DataMember]
        private System.Nullable<JobStateSupport> _PreProcessingSupported;
        
        [DataMember]
        private System.Nullable<JobStateSupport> _PostProcessingSupported;
    }
}

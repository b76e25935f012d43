/*
 * Data-contract record of one scheduled job: when it was issued, its deadlines for being checked
 * out and completed, and the optional times it was actually checked out and completed. Every
 * DateTime property relabels a value of Unspecified kind as UTC both when it is set and when it is
 * read. The read-side check matters because deserialization writes the private fields directly and
 * skips the setters, so such values are fixed up on first read. The extension object carries a
 * JobSLAId next to the serialized fields.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// A JobSchedule of jobs of a particular job type that should be performed within a particular interval.
    /// 
    /// For example, after a file transfer job, we might want to process that session within 15 minutes.
    /// </summary>
    [DataContract]
    public class JobSchedule
    {
        [DataMember]
        private Guid _PublicId;

        [DataMember]
        private DateTime _JobIssued;

        [DataMember]
        private DateTime _JobCheckedOutDeadline;

        [DataMember]
        private DateTime _JobCompletedDeadline;

        /// <summary>
        /// Null passes through both accessors of the nullable properties unchanged; only a present
        /// value gets the kind check.
        /// </summary>
        [DataMember]
        private DateTime? _JobCheckedOut;

        [DataMember]
        private DateTime? _JobCompleted;

        /// <summary>
        /// Place for storing properties not exposed in the schema.
        /// </summary>  
        [DataContract]
        public class JobScheduleExtendedProperties
        {
            public Guid JobSLAId { get; set; }
        }

        [DataMember]
        private JobScheduleExtendedProperties extendedProperties = new JobScheduleExtendedProperties();

        public JobScheduleExtendedProperties ExtendedProperties
        {
            get
            {
                return this.extendedProperties;
            }
            set
            {
                this.extendedProperties = value;
            }
        }

        public Guid PublicId { get { return _PublicId; } set { _PublicId = value; } }
        /// <summary>
        /// DateTime.SpecifyKind changes only the Kind flag, never the clock value: a stored 10:00
        /// of Unspecified kind reads back as 10:00 UTC and is not shifted by any local offset.
        /// Values already marked Local or Utc are left as they are, so a Local value is not
        /// converted. Because the getter writes the relabelled value back to the field, a read
        /// changes the stored state.
        /// </summary>
        public DateTime JobIssued { get { if (_JobIssued.Kind == DateTimeKind.Unspecified) _JobIssued = DateTime.SpecifyKind(_JobIssued, DateTimeKind.Utc); return _JobIssued; } set { _JobIssued = value; if (_JobIssued.Kind == DateTimeKind.Unspecified) _JobIssued = DateTime.SpecifyKind(_JobIssued, DateTimeKind.Utc); } }
        public DateTime JobCheckedOutDeadline { get { if (_JobCheckedOutDeadline.Kind == DateTimeKind.Unspecified) _JobCheckedOutDeadline = DateTime.SpecifyKind(_JobCheckedOutDeadline, DateTimeKind.Utc); return _JobCheckedOutDeadline; } set { _JobCheckedOutDeadline = value; if (_JobCheckedOutDeadline.Kind == DateTimeKind.Unspecified) _JobCheckedOutDeadline = DateTime.SpecifyKind(_JobCheckedOutDeadline, DateTimeKind.Utc); } }
        public DateTime JobCompletedDeadline { get { if (_JobCompletedDeadline.Kind == DateTimeKind.Unspecified) _JobCompletedDeadline = DateTime.SpecifyKind(_JobCompletedDeadline, DateTimeKind.Utc); return _JobCompletedDeadline; } set { _JobCompletedDeadline = value; if (_JobCompletedDeadline.Kind == DateTimeKind.Unspecified) _JobCompletedDeadline = DateTime.SpecifyKind(_JobCompletedDeadline, DateTimeKind.Utc); } }
        public DateTime? JobCheckedOut { get { if (_JobCheckedOut.HasValue) { if (_JobCheckedOut.Value.Kind == DateTimeKind.Unspecified) _JobCheckedOut = DateTime.SpecifyKind(_JobCheckedOut.Value, DateTimeKind.Utc); } return _JobCheckedOut; } set { _JobCheckedOut = value; if (_JobCheckedOut.HasValue) { if (_JobCheckedOut.Value.Kind == DateTimeKind.Unspecified) _JobCheckedOut = DateTime.SpecifyKind(_JobCheckedOut.Value, DateTimeKind.Utc); } } }
        public DateTime? JobCompleted { get { if (_JobCompleted.HasValue) { if (_JobCompleted.Value.Kind == DateTimeKind.Unspecified) _JobCompleted = DateTime.SpecifyKind(_JobCompleted.Value, DateTimeKind.Utc); } return _JobCompleted; } set { _JobCompleted = value; if (_JobCompleted.HasValue) { if (_JobCompleted.Value.Kind == DateTimeKind.Unspecified) _JobCompleted = DateTime.SpecifyKind(_JobCompleted.Value, DateTimeKind.Utc); } } }
    }
}

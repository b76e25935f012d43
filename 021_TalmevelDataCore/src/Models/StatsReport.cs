using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents a Stats Report request
    ///
    /// This is supposed to represent a single stats report
    /// </summary>
    [DataContract]
    public class StatsReport
    {
        /// <summary>
        /// Type of the report
        /// </summary>
        [DataMember]
        private StatsReportType _ReportType;
        /// <summary>
        /// Beginning date of report
        /// </summary>
        [DataMember]
        private DateTimeOffset _StartDate;

        /// <summary>
        /// End date of report
        /// </summary>
        [DataMember]
        private DateTimeOffset _EndDate;

        /// <summary>
        /// Date of report request
        /// </summary>
        [DataMember]
        private DateTimeOffset _RequestDate;
        /// <summary>
        /// Id of Requestor
        /// </summary>
        [DataMember]
        private Guid _RequestorId;
        /// <summary>
        /// Id of the report on content store if report is completed
        /// </summary>
        [DataMember]
        private Nullable<Int32> _ContentStoreId;
        /// <summary>
        /// Filename of report if report is completed
        /// </summary>
        [DataMember]
        private String _Filename;
        /// <summary>
        /// Id of recurring stats report this report is an instance of, if relevant
        /// </summary>
        [DataMember]
        private Nullable<Int32> _RecurringStatsReportDefinitionId;
        /// <summary>
        /// Name of culture to be used for this report
        /// </summary>
        [DataMember]
        private String _CultureName;

        /// <summary>
        /// May be null after deserialization because the initializer does not run.
        /// </summary>
        [DataMember]
        private StatsReportExtendedProperties extendedProperties = new StatsReportExtendedProperties();
        public StatsReportExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        /// <summary>
        /// Type of the report
        /// </summary>
        public StatsReportType ReportType
        {
            get { return this._ReportType; }
            set { this._ReportType = value; }
        }

        /// <summary>
        /// Beginning date of report
        /// </summary>
        public DateTimeOffset StartDate
        {
            // DateTimeOffset carries its own offset, so no UTC relabelling is done here; nothing
            // checks that StartDate is before EndDate.
            get { return this._StartDate; }
            set { this._StartDate = value; }
        }

        /// <summary>
        /// End date of report
        /// </summary>
        public DateTimeOffset EndDate
        {
            get { return this._EndDate; }
            set { this._EndDate = value; }
        }
        
        /// <summary>
        /// Date of report request
        /// </summary>
        public DateTimeOffset RequestDate
        {
            get { return this._RequestDate; }
            set { this._RequestDate = value; }
        }
        
        /// <summary>
        /// Id of Requestor
        /// </summary>
        public Guid RequestorId
        {
            get { return this._RequestorId; }
            set { this._RequestorId = value; }
        }

        /// <summary>
        /// Id of the report on content store if report is completed
        /// </summary>
        public Nullable<Int32> ContentStoreId
        {
            // Null until the report is completed; Filename follows the same rule, but the class
            // does not enforce that they are set together.
            get { return this._ContentStoreId; }
            set { this._ContentStoreId = value; }
        }

        /// <summary>
        /// Filename of report if report is completed
        /// </summary>
        public String Filename
        {
            get { return this._Filename; }
            set { this._Filename = value; }
        }
        
        /// <summary>
        /// Id of recurring stats report this report is an instance of, if relevant
        /// </summary>
        public Nullable<Int32> RecurringStatsReportDefinitionId
        {
            get { return this._RecurringStatsReportDefinitionId; }
            // Null for a one-off report.
            set { this._RecurringStatsReportDefinitionId = value; }
        }

        /// <summary>
        /// Name of culture to be used for this report
        /// </summary>
        public String CultureName
        {
            get { return this._CultureName; }
            // Passed through as given; nothing here checks that it names a valid culture, and null
            // is accepted.
            set { this._CultureName = value; }
        }

        /// <summary>
        /// Empty extension contract, serialized with the report.
        /// </summary>
        [DataContract]
        public class StatsReportExtendedProperties
        {
        }
    }
}

/*
 * Carries the values for sending a gradebook result: a provider id, the kind of reporting, a
 * result sourced id and the address of the outcome service. The strings are stored as given, with
 * no URI parsing or null checks, and the nested extension class is empty.
 */
namespace Talmevel.Data.Core.Models
{
    using System.Runtime.Serialization;
    using Talmevel.Data;

    [DataContract]
    public class GradebookReportingTask
    {
        [DataMember]
        private int _ProviderId;
        /// <summary>
        /// When unset, the enum holds its zero value rather than null, because the field is not
        /// nullable.
        /// </summary>
        [DataMember]
        private GradebookReportingType _GradebookReportingType;
        /// <summary>
        /// The setters accept null, empty or malformed text. The type never parses
        /// _OutcomeServiceUrl as a URI, so a bad address only shows up where it is used.
        /// </summary>
        [DataMember]
        private string _ResultSourcedId;
        [DataMember]
        private string _OutcomeServiceUrl;

        [DataMember]
        GradebookReportingTaskExtendedProperties extendedProperties = new GradebookReportingTaskExtendedProperties();

        public GradebookReportingTaskExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public int ProviderId 
        {
            get
            {
                return _ProviderId;
            }
            set
            {
                _ProviderId = value;
            }
        }
        public GradebookReportingType GradebookReportingType 
        {
            get
            {
                return _GradebookReportingType;
            }
            set
            {
                _GradebookReportingType = value;
            }
        }
        public string ResultSourcedId 
        {
            get
            {
                return _ResultSourcedId;
            }
            set
            {
                _ResultSourcedId = value;
            }
        }
        public string OutcomeServiceUrl 
        {
            get
            {
                return _OutcomeServiceUrl;
            }
            set
            {
                _OutcomeServiceUrl = value;
            }
        }


        [DataContract]
        public class GradebookReportingTaskExtendedProperties
        {
        }
    }
}

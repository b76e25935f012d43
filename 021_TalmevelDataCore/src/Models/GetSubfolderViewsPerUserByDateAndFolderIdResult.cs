using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents a result for the REST method Analytics/GetSubfolderViewsPerUserByDateAndFolderId
    /// </summary>
    [DataContract]
    public class GetSubfolderViewsPerUserByDateAndFolderIdResult
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private GetSubfolderViewsPerUserByDateAndFolderIdResultExtendedProperties extendedProperties = new GetSubfolderViewsPerUserByDateAndFolderIdResultExtendedProperties();

        /// <summary>
        /// Backing data member for the UserId property
        /// </summary>
        [DataMember]
        private Guid _UserId;

        /// <summary>
        /// Backing data member for the UserName property
        /// </summary>
        [DataMember]
        private string _UserName;

        /// <summary>
        /// Backing data member for the FirstName property
        /// </summary>
        [DataMember]
        private string _FirstName;

        /// <summary>
        /// Backing data member for the LastName property
        /// </summary>
        [DataMember]
        private string _LastName;

        /// <summary>
        /// Backing data member for the UserEmail property
        /// </summary>
        [DataMember]
        private string _UserEmail;

        /// <summary>
        /// Backing data member for the Views property
        /// </summary>
        [DataMember]
        private int _Views;

        /// <summary>
        /// Backing data member for the MinutesViewed property
        /// </summary>
        [DataMember]
        private double _MinutesViewed;

        /// <summary>
        /// Backing data member for the AverageMinutesViewed property
        /// </summary>
        [DataMember]
        private double _AverageMinutesViewed;

        /// <summary>
        /// Extended properties for Analytics analysis
        /// </summary>
        [DataContract]
        public class GetSubfolderViewsPerUserByDateAndFolderIdResultExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property
        /// </summary>
        public GetSubfolderViewsPerUserByDateAndFolderIdResultExtendedProperties ExtendedProperties
        {
            // May be null after DataContractSerializer deserialization, because field initializers
            // are skipped.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get accessor for the UserId property
        /// </summary>
        public Guid UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        /// <summary>
        /// Get accessor for the UserName property
        /// </summary>
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        /// <summary>
        /// Get accessor for the FirstName property
        /// </summary>
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        /// <summary>
        /// Get accessor for the LastName property
        /// </summary>
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        /// <summary>
        /// Get accessor for the UserEmail property
        /// </summary>
        public string UserEmail
        {
            get { return _UserEmail; }
            set { _UserEmail = value; }
        }

        /// <summary>
        /// Get accessor for the Views property
        /// </summary>
        public int Views
        {
            // Views, MinutesViewed and AverageMinutesViewed are stored independently; the average
            // is not derived from the other two here.
            get { return _Views; }
            set { _Views = value; }
        }

        /// <summary>
        /// Get accessor for the MinutesViewed property
        /// </summary>
        public double MinutesViewed
        {
            get { return _MinutesViewed; }
            set { _MinutesViewed = value; }
        }

        /// <summary>
        /// Get accessor for the AverageMinutesViewed property
        /// </summary>
        public double AverageMinutesViewed
        {
            get { return _AverageMinutesViewed; }
            set { _AverageMinutesViewed = value; }
        }
    }
}

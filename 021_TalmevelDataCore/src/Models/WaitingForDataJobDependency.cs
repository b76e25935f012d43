using Talmevel.Data;
using Talmevel.Data.Public;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// This class represents a dependency for sessions stuck waiting for data
    /// </summary>
    [DataContract]
    public class WaitingForDataJobDependency
    {
        /// <summary>
        /// Extended properties
        /// </summary>
        [DataMember]
        private WaitingForDataJobDependencyExtendedProperties extendedProperties = new WaitingForDataJobDependencyExtendedProperties();

        /// <summary>
        /// Backing data member for the DependencySource property.
        /// </summary>
        [DataMember]
        private WaitingForDataSource _DependencySource;

        /// <summary>
        /// Backing data member for the DepedencyStatus property.
        /// </summary>
        [DataMember]
        private WaitingForDataDependencyStatus _DependencyStatus;

        /// <summary>
        /// Backing data member for the CreationTime property.
        /// </summary>
        [DataMember]
        private DateTime _CreationTime;

        /// <summary>
        /// Backing data member for the LastUpdateTime property.
        /// </summary>
        [DataMember]
        private DateTime? _LastUpdateTime;

        /// <summary>
        /// Holds additional properties that may be necessary to find the dependency
        /// </summary>
        [DataContract]
        public class WaitingForDataJobDependencyExtendedProperties
        {
        }

        /// <summary>
        /// Get accessor for the ExtendedProperties property.
        /// </summary>
        public WaitingForDataJobDependencyExtendedProperties ExtendedProperties
        {
            // May be null after DataContractSerializer deserialization, because field initializers
            // are skipped.
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Get accessor for the DependencySource property.
        /// </summary>
        public WaitingForDataSource DependencySource
        {
            get { return _DependencySource; }
            set { _DependencySource = value; }
        }

        /// <summary>
        /// Get accessor for the DependencyStatus property.
        /// </summary>
        public WaitingForDataDependencyStatus DependencyStatus
        {
            // An unset enum reads as its zero member.
            get { return _DependencyStatus; }
            set { _DependencyStatus = value; }
        }

        /// <summary>
        /// Get accessor for the CreationTime property.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                // Deserialized or database values often arrive with Unspecified kind; they are
                // relabelled as UTC without shifting the clock value. Example: 10:00 Unspecified
                // becomes 10:00 Utc, not a converted local time. The field is rewritten, so a
                // getter call mutates state.
                if (_CreationTime.Kind == DateTimeKind.Unspecified)
                {
                    _CreationTime = DateTime.SpecifyKind(_CreationTime, DateTimeKind.Utc);
                }
                return _CreationTime;
            }
            set
            {
                // Local-kind values are kept as Local and not converted; only Unspecified is
                // relabelled as UTC.
                _CreationTime = value;
                if (_CreationTime.Kind == DateTimeKind.Unspecified)
                {
                    _CreationTime = DateTime.SpecifyKind(_CreationTime, DateTimeKind.Utc);
                }
            }
        }

        /// <summary>
        /// Get accessor for the LastUpdateTime property.
        /// </summary>
        public DateTime? LastUpdateTime
        {
            // This nullable time is not normalized to UTC, unlike CreationTime, so its Kind is
            // whatever was supplied.
            get { return _LastUpdateTime; }
            set { _LastUpdateTime = value; }
        }
    }
}

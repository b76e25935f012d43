/*
 * Holds one row of a user listing. It carries the user id, an optional numeric system role, last
 * login and added dates, affiliation name, login name, email, first and last name, and a
 * TotalResults count. Lower-case member names are kept in both fields and properties, and the
 * serialized names follow the fields. Both dates label unspecified values as UTC on read and
 * write; the rest pass values through.
 */
namespace Talmevel.Data.Core.Models
{
    using System;
    using System.Runtime.Serialization;


    [DataContract]
    public class getUserRowsResult
    {
        [DataMember]
        private Guid _UserId;
        /// <summary>
        /// The system role is a nullable int, not an enum; null means none, and no mapping to named
        /// roles happens here.
        /// </summary>
        [DataMember]
        private int? _SystemRole;
        [DataMember]
        private DateTime? _LastLogin;
        [DataMember]
        private DateTime? _DateAdded;
        [DataMember]
        private string _AffiliationName;
        /// <summary>
        /// The lower-case names stand as they are in fields and properties, and changing them
        /// changes the serialized member names.
        /// </summary>
        [DataMember]
        private string _dbUserName;
        [DataMember]
        private string _email;
        [DataMember]
        private string _firstName;
        [DataMember]
        private string _lastName;
        /// <summary>
        /// _TotalResults is stored on each row, and the type holds no collection. When a set of
        /// rows shares one total, each row repeats it, and an empty set has no row to carry it.
        /// </summary>
        [DataMember]
        private int _TotalResults;

        [DataMember]
        getUserRowsResultExtendedProperties extendedProperties = new getUserRowsResultExtendedProperties();

        public getUserRowsResultExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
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
        public int? SystemRole 
        {
            get
            {
                return _SystemRole;
            }
            set
            {
                _SystemRole = value;
            }
        }
        public DateTime? LastLogin 
        {
            get
            {
                // The serializer sets _LastLogin without calling the setter, so the getter labels
                // an unspecified time as Utc and keeps it; null stays null. For example, 07:15
                // Unspecified is returned as 07:15 Utc with the same ticks.
                if (_LastLogin.HasValue && _LastLogin.Value.Kind == DateTimeKind.Unspecified)
                    _LastLogin = DateTime.SpecifyKind(_LastLogin.Value, DateTimeKind.Utc);
                return _LastLogin;
            }
            set
            {
                _LastLogin = value;
                if (_LastLogin.HasValue && _LastLogin.Value.Kind == DateTimeKind.Unspecified)
                    _LastLogin = DateTime.SpecifyKind(_LastLogin.Value, DateTimeKind.Utc);
            }
        }
        public DateTime? DateAdded 
        {
            get
            {
                if (_DateAdded.HasValue && _DateAdded.Value.Kind == DateTimeKind.Unspecified)
                    _DateAdded = DateTime.SpecifyKind(_DateAdded.Value, DateTimeKind.Utc);
                return _DateAdded;
            }
            set
            {
                _DateAdded = value;
                // Labelling in the setter as well means dates assigned in code are Utc at once.
                // Unlike UserDocumentProviderBaseData.DateAdded, this DateAdded does get the
                // labelling.
                if (_DateAdded.HasValue && _DateAdded.Value.Kind == DateTimeKind.Unspecified)
                    _DateAdded = DateTime.SpecifyKind(_DateAdded.Value, DateTimeKind.Utc);
            }
        }
        public string AffiliationName 
        {
            get
            {
                return _AffiliationName;
            }
            set
            {
                _AffiliationName = value;
            }
        }
        public string dbUserName 
        {
            get
            {
                return _dbUserName;
            }
            set
            {
                _dbUserName = value;
            }
        }
        public string email 
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }
        public string firstName 
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
            }
        }
        public string lastName 
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
            }
        }
        public int TotalResults 
        {
            get
            {
                return _TotalResults;
            }
            set
            {
                _TotalResults = value;
            }
        }


        [DataContract]
        public class getUserRowsResultExtendedProperties
        {
        }
    }
}

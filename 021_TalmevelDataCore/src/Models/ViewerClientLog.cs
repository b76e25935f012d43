/*
 * Holds a client log entry whose only data is a creation time plus an empty extension object. The
 * time is kept in a [DataMember] field and relabelled from Unspecified to Utc in both getter and
 * setter.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class ViewerClientLog
    {
        public ViewerClientLogExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Relabels only, so 17:20 Unspecified reads as 17:20 Utc. The getter repeats the check so
        /// that a value placed by deserialization, which skips the setter, still comes back as Utc.
        /// </summary>
        public DateTime CreationDate
        {
            get {
                if (_creationDate.Kind == DateTimeKind.Unspecified)
                {
                    _creationDate = DateTime.SpecifyKind(_creationDate, DateTimeKind.Utc);
                }
                return _creationDate; }
            set 
            {
                _creationDate = value;
                if (_creationDate.Kind == DateTimeKind.Unspecified)
                {
                    _creationDate = DateTime.SpecifyKind(_creationDate, DateTimeKind.Utc);
                }
            }
        }
        [DataMember]
        private ViewerClientLogExtendedProperties extendedProperties = new ViewerClientLogExtendedProperties();
        [DataMember]
        private DateTime _creationDate;
        
        [DataContract]
        public class ViewerClientLogExtendedProperties 
        {
        }
    }
}

/*
 * Data-contract row giving a session ID and its uploading stream count.
 */
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class View_Session_UploadingStream
    {
        [DataMember]
        private int _SessionId;

        /// <summary>
        /// A nullable long, so a null count survives serialization and the property without
        /// becoming 0.
        /// </summary>
        [DataMember]
        private Nullable<long> _UploadingStreamCount;

        [DataContract]
        public class View_Session_UploadingStreamExtendedProperties
        {
        }

        [DataMember]
        private View_Session_UploadingStreamExtendedProperties extendedProperties = new View_Session_UploadingStreamExtendedProperties();

        /// <summary>
        /// Returns the extension instance itself, so changes made through the getter alter this
        /// object; the setter accepts null.
        /// </summary>
        public View_Session_UploadingStreamExtendedProperties ExtendedProperties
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

        public int SessionId { get { return _SessionId; } set { _SessionId = value; } }
        public Nullable<long> UploadingStreamCount { get { return _UploadingStreamCount; } set { _UploadingStreamCount = value; } }
    }
}

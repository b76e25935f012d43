/*
 * Data contract describing an event target type: an identifier of the separate
 * Data.EventTargetType type plus a short name and three flags (object stream, searchable, TOC
 * entry). Serialization goes through the private DataMember fields, and the properties just read
 * and write them.
 */
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Represents event target (target type for index events)
    /// </summary>
    [DataContract]
    public class EventTargetType
    {
        #region Member variables

        /// <summary>
        /// The Data. qualifier makes this name a different type from this class, which shares the
        /// name EventTargetType.
        /// </summary>
        [DataMember]
        private Data.EventTargetType _ID;
        [DataMember]
        private string _shortName;
        [DataMember]
        private bool _isObjectStream;
        [DataMember]
        private bool _isSearchable;
        [DataMember]
        private bool _isTocEntry;

        #endregion

        #region Member propeties

        public Data.EventTargetType ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
            }
        }
        /// <summary>
        /// The lower-case property names never reach the wire; the serialized names are the
        /// underscore field names above.
        /// </summary>
        public string shortName
        {
            get { return _shortName; }
            set
            {
                _shortName = value;
            }
        }
        public bool isObjectStream
        {
            get { return _isObjectStream; }
            set
            {
                _isObjectStream = value;
            }
        }
        public bool isSearchable
        {
            get { return _isSearchable; }
            set
            {
                _isSearchable = value;
            }
        }
        public bool isTocEntry
        {
            get { return _isTocEntry; }
            set
            {
                _isTocEntry = value;
            }
        }

        #endregion

        #region ExtendedProperties

        /// <summary>
        /// This default covers only new instances; after deserialization the payload decides the
        /// value. The nested class declares no members.
        /// </summary>
        [DataMember]
        private EventTargetTypeExtendedProperties extendedProperties = new EventTargetTypeExtendedProperties();
        public EventTargetTypeExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        [DataContract]
        public class EventTargetTypeExtendedProperties
        {

            public EventTargetTypeExtendedProperties()
            {
            }
        }

        #endregion
    }
}

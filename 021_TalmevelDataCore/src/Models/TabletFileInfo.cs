/*
 * Holds one record of a session public Guid, an optional creation time stored as a double, an
 * affiliation ID, a delivery public Guid and three optional file Guids, serialized through private
 * [DataMember] fields. The properties copy values through unchanged, so the three file Guids may
 * be set, null or equal in any combination.
 */
using System;
using System.Data.Common;
using System.Runtime.Serialization;

using Talmevel.Data;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class TabletFileInfo
    {
        [DataContract]
        public class TabletFileInfoExtendedProperties
        {
        }
        
        [DataMember]
        TabletFileInfoExtendedProperties extendedProperties = new TabletFileInfoExtendedProperties();
        public TabletFileInfo.TabletFileInfoExtendedProperties ExtendedProperties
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
        //field declarations
        [DataMember]
        private Guid _SessionPublicID;
        /// <summary>
        /// The creation time is a nullable double rather than a DateTime, so no Kind or UTC
        /// handling applies; its unit is not defined in this type.
        /// </summary>
        [DataMember]
        private double ? _CreationTime;
        /// <summary>
        /// AffiliationID defaults to 0 when unset.
        /// </summary>
        [DataMember]
        private int _AffiliationID;
        /// <summary>
        /// Unlike the file IDs, the session and delivery Guids are not nullable; an unset one reads
        /// as Guid.Empty.
        /// </summary>
        [DataMember]
        private Guid _DeliveryPublicID;
        /// <summary>
        /// Each file ID is nullable and independent: setting one does not change the others.
        /// </summary>
        [DataMember]
        private Guid ? _FileID;
        [DataMember]
        private Guid ? _TabletFileID;
        [DataMember]
        private Guid ? _PodcastFileID;
        
        //property getters and setters
        public Guid SessionPublicID
        {
            get
            {
               return _SessionPublicID;
            }
            set
            {
                _SessionPublicID = value;
            }
        }
        
        public double ? CreationTime
        {
            get
            {
               return _CreationTime;
            }
            set
            {
                _CreationTime = value;
            }
        }
        
        public int AffiliationID
        {
            get
            {
               return _AffiliationID;
            }
            set
            {
                _AffiliationID = value;
            }
        }
        
        public Guid DeliveryPublicID
        {
            get
            {
               return _DeliveryPublicID;
            }
            set
            {
                _DeliveryPublicID = value;
            }
        }
        
        public Guid ? FileID
        {
            get
            {
               return _FileID;
            }
            set
            {
                _FileID = value;
            }
        }
        
        public Guid ? TabletFileID
        {
            get
            {
               return _TabletFileID;
            }
            set
            {
                _TabletFileID = value;
            }
        }
        
        public Guid ? PodcastFileID
        {
            get
            {
               return _PodcastFileID;
            }
            set
            {
                _PodcastFileID = value;
            }
        }
        
    }
}

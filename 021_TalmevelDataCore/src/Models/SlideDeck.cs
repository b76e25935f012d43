/*
 * Holds one slide deck: its id, display name, an optional download flag and an extension object
 * with optional session and delivery Guids. All of these are serialized through [DataMember]
 * fields or properties.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Talmevel.Data.Core.Models
{
    [DataContract]
    public class SlideDeck
    {
        public SlideDeckExtendedProperties ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        public Guid PublicId
        {
            get { return _PublicId; }
            set { _PublicId = value; }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        /// <summary>
        /// Three-state: null is distinct from false, and this class picks no default for it.
        /// </summary>
        public bool? IsDownloadAllowed
        {
            get { return _IsDownloadAllowed; }
            set { _IsDownloadAllowed = value; }
        }
        [DataMember]
        private SlideDeckExtendedProperties extendedProperties = new SlideDeckExtendedProperties();
        [DataMember]
        private Guid _PublicId;
        [DataMember]
        private string _DisplayName;
        [DataMember]
        private bool? _IsDownloadAllowed;
        
        /// <summary>
        /// Both ids are nullable Guids, so a deck can be serialized with neither reference set.
        /// </summary>
        [DataContract]
        public class SlideDeckExtendedProperties
        {
            [DataMember]
            public Guid? SessionId { get; set; }

            [DataMember]
            public Guid? DeliveryId { get; set; }
        }
    }
}

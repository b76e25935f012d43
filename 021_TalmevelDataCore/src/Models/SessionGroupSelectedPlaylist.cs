/*
 * Links one session group to one playlist delivery by integer IDs and records an ItemOrder for
 * that pairing. It is carried as a data contract whose private fields are what gets serialized,
 * and the properties add no checks.
 */
namespace Talmevel.Data.Core.Models
{
    using Talmevel.Data.Public;
    using System.Runtime.Serialization;

    [DataContract]
    public class SessionGroupSelectedPlaylist
    {
        [DataMember]
        private int _sessionGroupId;
        [DataMember]
        private int _playlistDeliveryId;
        /// <summary>
        /// ItemOrder is stored exactly as given. Sorting a group's entries, and settling equal
        /// positions, is left to whoever reads them.
        /// </summary>
        [DataMember]
        private int _itemOrder;
        /// <summary>
        /// Internal data related to data, persistence, etc.  It could disappear in a future release, so don't write code depending on it.
        /// </summary>
        [DataMember]
        private SessionGroupSelectedPlaylistExtendedProperties extendedProperties = new SessionGroupSelectedPlaylistExtendedProperties();

        /// <summary>
        /// The setter accepts any value, including null, and replaces the instance created by the
        /// initializer.
        /// </summary>
        public SessionGroupSelectedPlaylistExtendedProperties ExtendedProperties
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

        public int SessionGroupId
        {
            get
            {
                return this._sessionGroupId;
            }
            set
            {
                this._sessionGroupId = value;
            }
        }

        public int PlaylistDeliveryId
        {
            get
            {
                return this._playlistDeliveryId;
            }
            set
            {
                this._playlistDeliveryId = value;
            }
        }

        public int ItemOrder
        {
            get
            {
                return this._itemOrder;
            }
            set
            {
                this._itemOrder = value;
            }
        }

        /// <summary>
        /// Empty nested type, serialized as an empty extendedProperties member.
        /// </summary>
        [DataContract]
        public class SessionGroupSelectedPlaylistExtendedProperties
        {
        }
    }
}

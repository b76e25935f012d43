using Talmevel.Shared;
using System;
using System.Runtime.Serialization;

namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Object graph for holding task pertinent information.  
    /// </summary>
    [DataContract]
    public class DeleteBroadcastFilesTaskData
    {
        #region Properties

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        public DeleteBroadcastFilesTaskDataExtendedProperties ExtendedProperties
        {
            get { return this.extendedProperties; }
            set { this.extendedProperties = value; }
        }

        // Disable code analysis warnings about decorating variables as DataMember attribute  
        #pragma warning disable 1591
        /// <summary>
        /// Gets or sets the Public ID of the session to be removed
        /// </summary>
        /// <value>The ID of the event target.</value>
        public Guid SessionPublicID { get { return _SessionPublicID; } set { _SessionPublicID = value; } }
        /// <summary>
        /// Serialization targets this private field rather than the property, so renaming the field
        /// changes the data contract member name and breaks round-tripping of stored task data.
        /// </summary>
        [DataMember] private Guid _SessionPublicID;

        /// <summary>
        /// Gets or sets the stream public ids if the session is being removed only in response
        /// to ingest failure. Otherwise this property will be null.
        /// </summary>
        public string StreamPublicIDs { get { return _StreamPublicIDs; } set { _StreamPublicIDs = value; } }
        /// <summary>
        /// Null means the whole session is being removed; a value means only the listed streams
        /// failed ingest. The string format for several IDs is not defined here.
        /// </summary>
        [DataMember] private string _StreamPublicIDs;

        /// <summary>
        /// Gets or sets the create date.
        /// </summary>
        /// <value>The create date.</value>
        public DateTime createDate { 
            get 
            {
                // Values read back from serialized data may arrive with Unspecified kind; the
                // getter treats them as UTC so callers always see a UTC-kind value.
                if (this._createDate.Kind == DateTimeKind.Unspecified)
                {
                    // SpecifyKind only relabels the kind and leaves the ticks alone, so 10:00
                    // Unspecified becomes 10:00 UTC, not a converted time.
                    this._createDate = DateTime.SpecifyKind(this._createDate, DateTimeKind.Utc);
                }
                return this._createDate; 
            }
            set 
            { 
                this._createDate = value;
                // Normalizing in the setter too means a value assigned with Unspecified kind is
                // stored as UTC. Local-kind values pass through unchanged and are not converted.
                if (this._createDate.Kind == DateTimeKind.Unspecified)
                {
                    this._createDate = DateTime.SpecifyKind(this._createDate, DateTimeKind.Utc);
                }
            } 
        }
        [DataMember] private DateTime _createDate;

        public int? ContentStoreId { get { return _ContentStoreId; } set { _ContentStoreId = value; } }
        /// <summary>
        /// Nullable, so a task can be recorded without a content store; consumers must handle null.
        /// </summary>
        [DataMember] private int? _ContentStoreId;

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        [DataMember]
        private DeleteBroadcastFilesTaskDataExtendedProperties extendedProperties = new DeleteBroadcastFilesTaskDataExtendedProperties();

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the DeleteBroadcastFilesTaskData class.
        /// </summary>
        public DeleteBroadcastFilesTaskData()
        {
        }
        #endregion

        #region Nested Type: DeleteBroadcastFilesTaskDataExtendedProperties
        /// <summary>
        /// Extended properties for task data
        /// </summary>
        [DataContract]
        public class DeleteBroadcastFilesTaskDataExtendedProperties
        {
        }
        #endregion
    }
}

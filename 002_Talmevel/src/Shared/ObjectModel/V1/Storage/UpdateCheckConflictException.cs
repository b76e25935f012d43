using System.Runtime.Serialization;

namespace Talmevel.Shared.ObjectModel.V1.Storage
{
    /// <summary>
    /// This exception is thrown when the modify date of the database item that we're trying to update doesn't match the
    /// modify date we're trying to use to update
    /// </summary>
    [DataContract]
    public class UpdateCheckConflictException : System.Exception
    {
        /// <summary>
        /// Value in database causing conflict.
        /// </summary>
        [DataMember]
        public object ConflictingValue { get; private set; }

        /// <summary>
        /// The talmevel object whose property we're trying to update causing the conflict
        /// </summary>
        [DataMember]
        public TalmevelObject TalmevelObject { get; private set; }

        /// <summary>
        /// The name of the property whose value we're trying to change causing the conflict
        /// </summary>
        [DataMember]
        public string PropertyName { get; private set; }

        /// <summary>
        /// Creates a new UpdateCheckConflictException with the specified arguments.
        /// </summary>
        /// <param name="conflictingValue"/>
        /// <param name="talmevelObject"/>
        /// <param name="propertyName"/>
        public UpdateCheckConflictException(object conflictingValue, TalmevelObject talmevelObject, string propertyName)
            : base()
        {
            // The base constructor is called without a message, so the default exception message
            // is used.
            ConflictingValue = conflictingValue;
            // The conflicting object is kept so the caller can see which property it was updating
            // and what the database holds.
            TalmevelObject = talmevelObject;
            PropertyName = propertyName;
        }
    }
}

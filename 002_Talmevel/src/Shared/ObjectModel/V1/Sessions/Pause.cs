using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Sessions
{
    /// <summary>
    /// A temporal period of time during which a session recording was paused.
    /// </summary>
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.Pause)]
    public class Pause : TimedObjects.AbsolutelyTimedObject
    {
        /// <summary>
        /// The session during which the pause occured.
        /// </summary>
        [Volatile(PropertyNames.Session, RelatedPropertyName = Session.PropertyNames.Pauses)]
        public Session Session
        {
            // The Session setter is tied to Session.Pauses through RelatedPropertyName, so both
            // ends describe the same relationship.
            get { return Get<Session>(PropertyNames.Session); }
            set { Set(PropertyNames.Session, value); }
        }

        /// <summary>
        /// Who paused the recording and when.
        /// </summary>
        [Volatile(PropertyNames.CreatorInformation)]
        public CreatorInformation CreatorInformation
        {
            get { return Get<CreatorInformation>(PropertyNames.CreatorInformation); }
            set { Set(PropertyNames.CreatorInformation, value); }
        }

        /// <summary>
        /// Validates the pause.
        /// </summary>
        /// <param name="validationHelper">The validation helper for the given validate action</param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            // A pause must belong to a session, because Project reads pauses only through
            // Session.Pauses.
            validationHelper.IsNotNull(PropertyNames.Session);
        }

        /// <summary>
        /// Constants that represent property names that are used to quickly access individual properties of
        /// the underlying property collection
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// A const to access the 'Session' property.
            /// </summary>
            public const string Session = "Pause_Session";

            /// <summary>
            /// A const to access the 'CreatorInformation' property.
            /// </summary>
            public const string CreatorInformation = "Pause_CreatorInformation";
        }
    }
}

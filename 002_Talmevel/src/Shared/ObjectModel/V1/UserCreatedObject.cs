using System.Runtime.Serialization;

using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1
{
    /// <summary>
    /// TalmevelObject created by a specific user.
    /// </summary>
    [DataContract(IsReference = true)] //Required so DataMembers in superclasses can be deserialized.  Data members of superclasses must be DataContracts in their own right.
    public abstract class UserCreatedObject : TalmevelObject
    {
        /// <summary>
        /// Creator information.
        /// [Volatile]
        /// </summary>
        [Volatile(PropertyNames.CreatorInformation)]
        public CreatorInformation CreatorInformation
        {
            // The constant name is also used in the Volatile attribute, so the property store and
            // the accessors use the same key.
            get { return Get<CreatorInformation>(PropertyNames.CreatorInformation); }
            set { Set(PropertyNames.CreatorInformation, value); }
        }

        /// <summary>
        /// Validates this object's internal state.
        /// </summary>
        /// <param name="validationHelper"/>
        protected override void Validate(ValidationHelper validationHelper)
        {
            // No creator check is added; CreatorInformation may be left unset without a validation
            // error.
            base.Validate(validationHelper);
        }

        /// <summary>
        /// Property name constants.
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Creator information.
            /// [Volatile]
            /// </summary>
            public const string CreatorInformation = "UserCreatedObject_CreatorInformation";
        }
    }
}

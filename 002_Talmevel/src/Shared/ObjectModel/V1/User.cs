/*
 * A user object whose email, names, user name and site are volatile properties, read and written
 * through Get and Set by name. Validation requires a site and checks the user name as a string.
 * The email and both names get no check here.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1
{
    [TalmevelObject(TalmevelObjectType.User)]
    [DataContract(IsReference = true)]
    public class User : TalmevelObject
    {
        public static class PropertyNames
        {
            /// <summary>
            /// Each name carries a "User_" prefix, which keeps it apart from the same property name
            /// on other object types.
            /// </summary>
            public const string Email = "User_Email";
            public const string FirstName = "User_FirstName";
            public const string LastName = "User_LastName";
            public const string Site = "User_Site";
            public const string UserName = "User_UserName";
        }

        [Volatile(PropertyNames.Email)]
        public string Email
        {
            get { return Get<string>(PropertyNames.Email); }
            set { Set(PropertyNames.Email, value); }
        }

        [Volatile(PropertyNames.FirstName)]
        public string FirstName
        {
            get { return Get<string>(PropertyNames.FirstName); }
            set { Set(PropertyNames.FirstName, value); }
        }

        [Volatile(PropertyNames.LastName)]
        public string LastName
        {
            get { return Get<string>(PropertyNames.LastName); }
            set { Set(PropertyNames.LastName, value); }
        }

        /// <summary>
        /// RelatedPropertyName ties this property to the site's "Site_Users" property, the reverse
        /// side of the link.
        /// </summary>
        [Volatile(PropertyNames.Site, RelatedPropertyName = "Site_Users")]
        public Site Site
        {
            get { return Get<Site>(PropertyNames.Site); }
            set { Set(PropertyNames.Site, value); }
        }

        [Volatile(PropertyNames.UserName)]
        public string UserName
        {
            get { return Get<string>(PropertyNames.UserName); }
            set { Set(PropertyNames.UserName, value); }
        }

        protected override void Validate(Validation.ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            // A site is required, while the email and both names may be left empty.
            validationHelper.IsNotNull(PropertyNames.Site);
            validationHelper.String(PropertyNames.UserName);
        }
    }
}

/*
 * A URL event that keeps its address as a volatile string property, files itself under the
 * stream's "Stream_Urls" collection, and adds a string check on the address to the base event
 * validation.
 */
using System;
using System.Runtime.Serialization;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Events
{
    [TalmevelObject(TalmevelObjectType.Url)]
    [DataContract(IsReference = true)]
    public class Url : Event
    {
        public static class PropertyNames
        {
            public const string UrlString = "Url_UrlString";
        }

        [Volatile(PropertyNames.UrlString)]
        public string UrlString
        {
            get { return Get<string>(PropertyNames.UrlString); }
            set { Set(PropertyNames.UrlString, value); }
        }

        protected override string StreamCollectionPropertyName
        {
            get { return "Stream_Urls"; }
        }

        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);

            // Runs after the base checks, so the base event rules are applied first.
            validationHelper.String(PropertyNames.UrlString);
        }
    }
}

namespace Talmevel.Shared.ObjectModel.V1
{
    using System;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1.Validation;
    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// Defines a location for a file that is part of an object (that is, part of a Talmevel Video)
    /// </summary>
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.FileLocation)]
    public class FileLocation : TalmevelObject
    {
        /// <summary>
        /// Names of properties on a FileLocation object
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Name of the Location property
            /// </summary>
            public const string Location = "FileLocation_Location";
        }

        /// <summary>
        /// Location of the file
        /// </summary>
        [Volatile(PropertyNames.Location)]
        public string Location
        {
            // Reads the Location entry from the property store; the name must match the Volatile
            // attribute.
            get { return Get<string>(PropertyNames.Location); }
            set { Set<string>(PropertyNames.Location, value); }
        }

        /// <summary>
        /// See <see cref="TalmevelObject.Validate"/>
        /// </summary>
        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);
            // Location gets the string check on top of whatever base validation enforces.
            validationHelper.String(PropertyNames.Location);
        }
    }
}

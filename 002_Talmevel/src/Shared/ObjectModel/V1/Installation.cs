namespace Talmevel.Shared.ObjectModel.V1
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1.Validation;
    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// Installation object - object which has Site and Machine identity, and the root of all recorded videos under the site.
    /// </summary>
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.Installation)]
    public class Installation : TalmevelObject
    {
        /// <summary>
        /// Names of properties on an Installation object
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Name of the Machines property
            /// </summary>
            public const string Machines = "Installation_Machines";

            /// <summary>
            /// Name of the Sites property
            /// </summary>
            public const string Sites = "Installation_Sites";
        }

        /// <summary>
        /// Machines within the installation
        /// </summary>
        [Volatile(PropertyNames.Machines, RelatedPropertyName = Machine.PropertyNames.Installation)]
        public IList<Machine> Machines
        {
            get
            {
                // The list comes from the property store; RelatedPropertyName ties each Machine's
                // Installation property to this collection.
                return Get<IList<Machine>>(PropertyNames.Machines);
            }
            set
            {
                // Setting the whole list goes through the change-tracked store rather than editing
                // items in place.
                Set<IList<Machine>>(PropertyNames.Machines, value);
            }
        }

        /// <summary>
        /// Sites within the installation
        /// </summary>
        [Volatile(PropertyNames.Sites, RelatedPropertyName = Site.PropertyNames.Installation)]
        public IList<Site> Sites
        {
            get
            {
                // RelatedPropertyName pairs this list with each Site's Installation property as
                // the reverse side of the link.
                return Get<IList<Site>>(PropertyNames.Sites);
            }
            set
            {
                Set<IList<Site>>(PropertyNames.Sites, value);
            }
        }

        /// <summary>
        /// See <see cref="TalmevelObject.Validate"/>
        /// </summary>
        protected override void Validate(ValidationHelper validationHelper)
        {
            // Installation adds no checks of its own; validation is only the base rules.
            base.Validate(validationHelper);
        }
    }
}

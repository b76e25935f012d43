namespace Talmevel.Shared.ObjectModel.V1
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Talmevel.Shared.ObjectModel.V1.Validation;
    using Talmevel.Shared.ObjectModel.V1.Volatile;

    /// <summary>
    /// CreateTime, Creator, CreatorMachine items
    /// </summary>
    [DataContract(IsReference = true)]
    [TalmevelObject(TalmevelObjectType.CreatorInformation)]
    public class CreatorInformation : TalmevelObject
    {
        /// <summary>
        /// Names of properties on a CreatorInformation object
        /// </summary>
        public static class PropertyNames
        {
            /// <summary>
            /// Name of the CreateTime property
            /// </summary>
            public const string CreateTime = "CreatorInformation_CreateTime";

            /// <summary>
            /// Name of the Creator property
            /// </summary>
            public const string Creator = "CreatorInformation_Creator";

            /// <summary>
            /// Name of the Creator machine property
            /// </summary>
            public const string CreatorMachine = "CreatorInformation_CreatorMachine";
        }

        #region ValueProperties
        /// <summary>
        /// Property creator time
        /// </summary>
        [Volatile(PropertyNames.CreateTime)]
        public DateTime CreateTime
        {
            // The value lives in the base object's property store under the PropertyNames key, so
            // the Volatile attribute name and this key must match exactly.
            get { return Get<DateTime>(PropertyNames.CreateTime); }
            set { Set<DateTime>(PropertyNames.CreateTime, value); }
        }

        /// <summary>
        /// The creator of the entity
        /// </summary>
        [Volatile(PropertyNames.Creator)]
        public User Creator
        {
            // Setting Creator replaces the stored reference under the Creator key; the getter
            // returns whatever User the store currently holds.
            get { return Get<User>(PropertyNames.Creator); }
            set { Set<User>(PropertyNames.Creator, value); }
        }

        /// <summary>
        /// The machine the entity was created on
        /// </summary>
        [Volatile(PropertyNames.CreatorMachine)]
        public Machine CreatorMachine
        {
            get { return Get<Machine>(PropertyNames.CreatorMachine); }
            set { Set<Machine>(PropertyNames.CreatorMachine, value); }
        }
        #endregion ValueProperties

        /// <summary>
        /// See <see cref="TalmevelObject.Validate"/>
        /// </summary>
        /// <param name="validationHelper">ValidationHelper to collect validation errors</param>
        protected override void Validate(ValidationHelper validationHelper)
        {
            base.Validate(validationHelper);
            // Only CreateTime gets a date check here; Creator and CreatorMachine are left to
            // whatever the base validation enforces.
            validationHelper.Date(PropertyNames.CreateTime);
        }
    }

    /// <summary>
    /// Default <see cref="IEqualityComparer{T}"/> implementation
    /// </summary>
    /// <typeparam name="T"><see cref="TalmevelObject"/></typeparam>
    public class TalmevelObjectComparer<T> : IEqualityComparer<T> where T : TalmevelObject
    {
        /// <summary>
        /// See <see cref="IEqualityComparer{T}.Equals"/>
        /// </summary>
        public bool Equals(T x, T y)
        {
            // Equality is by Id alone, so two instances with the same Id count as one in sets and
            // dictionaries even if their other values differ. A null x or y throws rather than
            // comparing.
            return x.Id == y.Id;
        }

        /// <summary>
        /// See <see cref="IEqualityComparer{T}.GetHashCode"/>
        /// </summary>
        public int GetHashCode(T obj)
        {
            // Hashes the Id so that objects Equals treats as equal always land in the same bucket.
            return obj.Id.GetHashCode();
        }
    }
}

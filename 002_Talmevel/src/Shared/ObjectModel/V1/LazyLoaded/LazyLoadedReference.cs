using System;
using System.Runtime.Serialization;

using Talmevel.Shared.ObjectModel.V1.Storage;

namespace Talmevel.Shared.ObjectModel.V1.LazyLoaded
{
    /// <summary>
    /// LazyLoaded object with an optional loader.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LazyLoadedReference<T> : LazyLoadedObject<T> where T : TalmevelObject
    {
        /// <summary>
        /// Id of the object to be loaded.
        /// </summary>
        [DataMember]
        private Guid id;

        /// <summary>
        /// Object Model Store.
        /// </summary>
        private IObjectModelStore objectModelStore;

        /// <summary>
        /// Implicit conversion operator to allow accessing a LazyLoadedReference's Value property through its container.
        /// </summary>
        public static implicit operator T(LazyLoadedReference<T> lazyLoadedReference)
        {
            // A null reference throws here instead of converting to null.
            return lazyLoadedReference.Value;
        }

        /// <summary>
        /// Create a new lazily loaded reference referring to the TalmevelObject with the specified id.
        /// </summary>
        public LazyLoadedReference(Guid id, IObjectModelStore objectModelStore)
        {
            this.id = id;
            this.objectModelStore = objectModelStore;
        }

        /// <summary>
        /// Loads the reference.
        /// </summary>
        protected override T LoadInternal()
        {
            // Only the id is serialized, so a deserialized reference needs its store restored
            // before it can load.
            return objectModelStore.Get<T>(id);
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Talmevel.Shared.ObjectModel.V1.Storage;
using Talmevel.Shared.ObjectModel.V1.Validation;
using Talmevel.Shared.ObjectModel.V1.Volatile;

namespace Talmevel.Shared.ObjectModel.V1.LazyLoaded
{
    /// <summary>
    /// Lazy loaded collection of Talmevel Objects.
    /// </summary>
    /// <typeparam name="T"> Type contained in the collection. </typeparam>
    [Serializable]
    [DataContract]
    public class LazyLoadedCollection<T> : LazyLoadedObject<IEnumerable<T>>, IEnumerable<T> where T : TalmevelObject
    {
        /// <summary>
        /// Parent id.
        /// </summary>
        [DataMember]
        private Guid parentId = new Guid();

        /// <summary>
        /// Parent type.
        /// </summary>
        [DataMember]
        private TalmevelObjectType parentType;

        /// <summary>
        /// Property name containing the relationship.
        /// </summary>
        [DataMember]
        private string propertyName;

        /// <summary>
        /// Object Model Store.
        /// </summary>
        private IObjectModelStore objectModelStore;
        
        /// <summary>
        /// Create a new lazily loaded collection referencing the specified parent Talmevel object.
        /// </summary>
        public LazyLoadedCollection(Guid parentId, TalmevelObjectType parentType, string propertyName, IObjectModelStore objectModelStore)
        {
            // The store is not a data member, so after deserialization it is null and loading
            // fails until it is set again.
            this.parentId = parentId;
            this.parentType = parentType;
            this.propertyName = propertyName;
            this.objectModelStore = objectModelStore;
        }

        /// <summary>
        /// Get a generic enumerator.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            // Enumerating reads Value, which can trigger a load through the store.
            return Value.GetEnumerator();
        }

        /// <summary>
        /// Loads the collection.
        /// </summary>
        protected override IEnumerable<T> LoadInternal()
        {
            // The parent is fetched first because GetByParent takes an object, not an id.
            TalmevelObject parentTalmevelObject = objectModelStore.Get(parentId, parentType);
            // ToArray materializes the result so later enumerations do not query the store again.
            return objectModelStore.GetByParent<T>(parentTalmevelObject, propertyName).ToArray();
        }

        /// <summary>
        /// Get an object enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Value.GetEnumerator();
        }
    }
}

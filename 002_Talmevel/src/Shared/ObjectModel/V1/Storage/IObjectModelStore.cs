#region Imports

using System;
using System.Collections.Generic;

#endregion

namespace Talmevel.Shared.ObjectModel.V1.Storage
{
    /// <summary>
    /// Loads and saves model objects by Guid.
    /// </summary>
    public interface IObjectModelStore
    {
        T Get<T>(Guid id) where T : TalmevelObject;
        TalmevelObject Get(Guid id, TalmevelObjectType talmevelObjectType);

        /// <summary>
        /// Gets the child object(s) of the type specified
        /// </summary>
        /// <typeparam name="T">The type of the child objects</typeparam>
        /// <param name="parent">The parent object to get the children of</param>
        /// <param name="propertyName">The name of the property referencing this object on the parent object</param>
        /// <returns>An enumeration of the child objects</returns>
        IEnumerable<T> GetByParent<T>(TalmevelObject parent, string propertyName) where T : TalmevelObject;

        Installation GetInstallation();

        /// <summary>
        /// Returns the saved object; updateCheck picks how changes are checked against the stored
        /// copy.
        /// </summary>
        T Save<T>(T talmevelObject, UpdateCheck updateCheck) where T : TalmevelObject;
    }

    /// <summary>
    /// How Save checks changes against what is stored.
    /// </summary>
    public enum UpdateCheck
    {
        Discard,

        All,

        Changed,

        None
    }
}

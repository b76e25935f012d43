using System;
using System.Collections.Generic;

namespace Talmevel.Shared
{
    /// <summary>
    /// This interface allows us to query for properties.
    /// </summary>
    public interface IPropertyProvider
    {
        /// <summary>
        /// Gets the public properties for the provided object.
        /// </summary>
        IDictionary<String,object> GetProperties(Object value);
    }
}

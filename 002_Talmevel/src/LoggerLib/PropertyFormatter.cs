using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Shared;

namespace Talmevel.LoggerLib
{
    /// <summary>
    /// Turns a value into the text of a log entry property. A value whose exact runtime type has providers in the map,
    /// or whose type carries [LoggingPropertyProvider], is written as the properties those providers give, each
    /// formatted the same way; any other value as its ToString().
    /// </summary>
    public class PropertyFormatter
    {
        /// <summary>
        /// Nested values deeper than this are written with ToString(), so a value that refers back to itself ends.
        /// </summary>
        private const int MaxDepth = 4;

        private readonly IDictionary<Type, IEnumerable<IPropertyProvider>> providers;

        public PropertyFormatter(IDictionary<Type, IEnumerable<IPropertyProvider>> providers)
        {
            this.providers = providers;
        }

        public string Format(object value)
        {
            return this.Format(value, 0);
        }

        private string Format(object value, int depth)
        {
            if (value == null)
            {
                return "null";
            }

            IEnumerable<IPropertyProvider> valueProviders;
            if (!this.providers.TryGetValue(value.GetType(), out valueProviders))
            {
                valueProviders = value.GetType().GetCustomAttributes(typeof(LoggingPropertyProviderAttribute), true)
                    .Cast<LoggingPropertyProviderAttribute>()
                    .Select(attribute => attribute.PropertyProvider);
            }

            var properties = valueProviders
                .Select(provider => provider.GetProperties(value))
                .Where(providerProperties => providerProperties != null)
                .SelectMany(providerProperties => providerProperties)
                .ToList();
            if (!properties.Any() || depth >= MaxDepth)
            {
                return value.ToString();
            }

            return "{ " + string.Join(", ", properties.Select(property => property.Key + " = " + this.Format(property.Value, depth + 1))) + " }";
        }
    }
}

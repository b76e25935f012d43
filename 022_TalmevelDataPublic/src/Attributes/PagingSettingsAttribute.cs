/*
 * Reads paging settings (default and maximum page size, sort enum type and default sort) from this
 * attribute on a class or property. The results are kept in one static cache that all threads
 * share. GetSettings(Type) checks the class, including attributes it inherits. GetPropertySettings
 * checks the property and, if it has no attribute, falls back to GetSettings on the element type
 * of an IEnumerable<T> property. A miss is cached as PagingSettings.Undefined, so a miss is
 * remembered too.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;

namespace Talmevel.Data.Public.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class PagingSettingsAttribute : Attribute
    {
        /// <summary>
        /// Keyed by type alone or by type plus property name. Entries are only added, never
        /// removed.
        /// </summary>
        private static ConcurrentDictionary<SettingCacheKey, PagingSettings> settingsCache = new ConcurrentDictionary<SettingCacheKey, PagingSettings>();

        /// <summary>
        /// A type lookup uses a null PropertyName, so its key never equals a property key and class
        /// results don't collide with property results.
        /// </summary>
        private class SettingCacheKey
        {
            public Type Type { get; set; }
            public string PropertyName { get; set; }

            public SettingCacheKey(Type type) : this(type, null)
            {

            }

            public SettingCacheKey(Type type, string propertyName)
            {
                Type = type;
                PropertyName = propertyName;
            }

            public override int GetHashCode()
            {
                int hashCode = Type.GetHashCode();
                if (!string.IsNullOrEmpty(PropertyName))
                {
                    // A null or empty name leaves the type's hash unchanged. This still agrees
                    // with Equals, because keys that are equal always hash equal.
                    hashCode ^= PropertyName.GetHashCode();
                }
                return hashCode;
            }

            public override bool Equals(object obj)
            {
                SettingCacheKey other = obj as SettingCacheKey;
                return other != null && Type == other.Type && string.Equals(PropertyName, other.PropertyName);
            }
        }

        public int DefaultPageSize { get; set; }
        public int MaxPageSize { get; set; }

        public Type SortEnumType { get; set; }
        public int DefaultSort { get; set; }

        /// <summary>
        /// Builds a fresh PagingSettings from the four attribute properties each time it is called.
        /// </summary>
        public PagingSettings GetSettings()
        {
            return new PagingSettings
            {
                DefaultPageSize = DefaultPageSize,
                MaxPageSize = MaxPageSize,
                DefaultSort = DefaultSort,
                SortEnumType = SortEnumType
            };
        }

        public static PagingSettings GetSettings(Type type)
        {
            PagingSettings settings;
            SettingCacheKey cacheKey = new SettingCacheKey(type);
            // On a miss, two threads may both run the reflection. TryAdd keeps the first stored
            // value, and each caller returns the value it computed.
            if (!settingsCache.TryGetValue(cacheKey, out settings))
            {
                // Passing true lets an attribute on a base class apply to derived types.
                PagingSettingsAttribute attribute = type.GetCustomAttributes(typeof(PagingSettingsAttribute), true).FirstOrDefault() as PagingSettingsAttribute;
                if (attribute != null)
                {
                    settings = attribute.GetSettings();
                }
                else
                {
                    settings = PagingSettings.Undefined;
                }
                settingsCache.TryAdd(cacheKey, settings);
            }
            return settings;
        }

        public static PagingSettings GetPropertySettings(Type type, string propertyName)
        {
            PagingSettings settings;
            SettingCacheKey cacheKey = new SettingCacheKey(type, propertyName);
            if (!settingsCache.TryGetValue(cacheKey, out settings))
            {
                PropertyInfo property = type.GetProperty(propertyName);

                if (property == null)
                {
                    // Thrown before anything is cached, so an unknown name throws again on every
                    // call.
                    throw new ArgumentException($"Property {propertyName} doesn't exist on type {type}");
                }

                PagingSettingsAttribute attribute = property.GetCustomAttributes(typeof(PagingSettingsAttribute), true).FirstOrDefault() as PagingSettingsAttribute;
                if (attribute != null)
                {
                    settings = attribute.GetSettings();
                }
                else
                {
                    // A property typed IEnumerable<T> is taken itself (GetInterface doesn't answer the
                    // type's own interface); otherwise GetInterface by name finds IEnumerable`1 with any
                    // type argument, so a string property resolves to IEnumerable<char> and takes char's settings.
                    Type propertyType = property.PropertyType;
                    Type collectionType = propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                        ? propertyType : propertyType.GetInterface(typeof(IEnumerable<>).Name);
                    // Example: a List<Order> property without the attribute resolves to
                    // IEnumerable<Order>, so it takes the settings of typeof(Order), which are
                    // cached under both keys.
                    if (collectionType != null && collectionType.IsGenericType)
                    {
                        // This property's type is an IEnumerable<>, so we'll try looking for paging settings there.
                        settings = PagingSettingsAttribute.GetSettings(collectionType.GetGenericArguments()[0]);
                    }
                    else
                    {
                        // Reached for an int property, or for a non-generic collection.
                        settings = PagingSettings.Undefined;
                    }
                }
                // Stored under the type-plus-property key even when the settings came from the
                // element type.
                settingsCache.TryAdd(cacheKey, settings);
            }
            return settings;
        }
    }
}

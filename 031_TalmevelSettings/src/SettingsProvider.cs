/*
 * Base for settings classes whose properties start from their initializers and are then
 * overwritten from the sources held by Overrides. On first access, Default builds one instance per
 * T and applies global JSON, then legacy .config values, then local JSON and environment
 * overrides, so later sources win. JSON values bind from the section named after T's namespace.
 * Save writes back only the properties that differ from a fresh instance, under that same key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Settings
{
    public abstract class SettingsProvider<T> where T : SettingsProvider<T>, new()
    {
        private Lazy<string> SettingsNamespace { get; } = new Lazy<string>(() => typeof(T).Namespace);

        /// <summary>
        /// Applies only the given file and the OVERRIDE_ environment variables, not the global or
        /// legacy sources.
        /// </summary>
        public static T Load(string filename)
        {
            var settings = new T();
            ApplyConfigOverrides(Overrides.LoadConfig(filename), settings);
            return settings;
        }

        public void Save(string filename, bool shouldAppend)
        {
            JObject obj = null;

            // With append, the existing document is kept except for this namespace's entry, which
            // is replaced below. The root must be a JSON object, or the cast throws.
            if (shouldAppend && File.Exists(filename))
            {
                using (StreamReader sr = File.OpenText(filename))
                using (var reader = new JsonTextReader(sr))
                {
                    obj = (JObject)JToken.ReadFrom(reader);
                    var property = obj.Property(SettingsNamespace.Value);
                    property?.Remove();
                }
            }
            else
            {
                obj = new JObject();
            }

            var newConfigProperties = new List<JProperty>();

            var defaultInstance = new T();
            var type = GetType();

            foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var defaultValue = property.GetValue(defaultInstance);
                var currentValue = property.GetValue(this);
                // Values are compared with object.Equals, so reference types without value
                // equality count as changed unless they are the same instance or both null.
                if (!object.Equals(currentValue, defaultValue))
                {
                    newConfigProperties.Add(new JProperty(property.Name, currentValue));
                }
            }

            // When nothing differs, no entry is written. With append, this also drops any earlier
            // entry for this namespace.
            if (newConfigProperties.Count > 0)
                obj.Add(new JProperty(SettingsNamespace.Value, new JObject(newConfigProperties)));

            // The reader above is already closed when File.Create truncates the file.
            using (var fs = File.Create(filename))
            using (StreamWriter sw = new StreamWriter(fs))
            using (var writer = new JsonTextWriter(sw))
            {
                writer.Formatting = Formatting.Indented;
                var serializer = new JsonSerializer();
                serializer.Serialize(writer, obj);
            }
        }

        // ReSharper disable once StaticMemberInGenericType
        private static bool initializing = false;

        // ReSharper disable once StaticMemberInGenericType
        private static Lazy<T> settings = new Lazy<T>(() =>
        {
            initializing = true;
            var settings = new T();
            ApplyConfigOverrides(Overrides.GlobalOverrides, settings);
            ApplyLegacyConfigOverrides(Overrides.LegacyConfigOverrides, settings);
            ApplyConfigOverrides(Overrides.ConfigOverrides, settings);
            initializing = false;
            return settings;
        });

        // ReSharper disable once MemberHidesStaticFromOuterClass
        // ReSharper disable once UnusedMember.Global
        public static T Default
        {
            get
            {
                if (settings.IsValueCreated)
                    return settings.Value;
                lock (settings)
                {
                    // Other threads wait on the lock, so only a re-entrant call on the
                    // initializing thread finds initializing true. It gets default(T) and does not
                    // re-enter the Lazy factory, which would throw.
                    if (initializing)
                        return default(T);
                    return settings.Value;
                }
            }
        }

        internal static void ApplyLegacyConfigOverrides(IConfiguration legacyConfigs, T s)
        {
            if (legacyConfigs == null)
            {
                return;
            }

            // A class-level attribute binds the whole named assembly section onto the instance,
            // private setters included.
            if (Attribute.GetCustomAttribute(typeof(T), typeof(FromAppConfig)) is FromAppConfig appConfigClassAttribute)
            {
                legacyConfigs
                    .GetSection(appConfigClassAttribute.AppConfigSection)
                    .Bind(s, o => o.BindNonPublicProperties = true);
            }

            // Only public properties are checked for the attribute. Each property is looked up in
            // applicationSettings first, then in userSettings.
            foreach (var property in typeof(T).GetProperties())
            {
                if (Attribute.GetCustomAttribute(property, typeof(FromAppConfig)) is FromAppConfig appConfigPropertyAttribute)
                {
                    var appSetting = legacyConfigs
                        .GetSection(appConfigPropertyAttribute.AppConfigSection)
                        .GetSection(property.Name);
                    // Exists is true only when the setting has a <value>, because setting sections
                    // report no children. The text is converted in the invariant culture, so
                    // "True" becomes a bool.
                    if (appSetting.Exists())
                    {
                        var converter = TypeDescriptor.GetConverter(property.PropertyType);
                        if (converter != null && converter.CanConvertFrom(typeof(String)))
                        {
                            var convertedValue = converter.ConvertFromInvariantString(appSetting.Value);
                            property.SetValue(s, convertedValue);
                        }
                    }
                }
            }
        }

        internal static void ApplyConfigOverrides(IConfiguration configs, T s)
        {
            configs?.GetSection(s.SettingsNamespace.Value)
                .Bind(s, o => o.BindNonPublicProperties = true);
        }
    }
}

using Microsoft.Win32;
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;
using System.Reflection;

namespace Talmevel.Shared
{
    /// <summary>
    /// Settings provider that reads and writes values under a per-application key in HKLM.
    /// </summary>
    public class RegistrySettingsStore : SettingsProvider
    {
        public RegistrySettingsStore()
        {
        }

        public override string ApplicationName { get; set; }

        public RegistrySettingsView View { get; private set; }

        public override void Initialize(string name, NameValueCollection col)
        {
            // GetEntryAssembly is null when no managed entry point exists, as under test runners,
            // so a fixed name is used instead.
            var assembly = Assembly.GetEntryAssembly();
            if (null != assembly)
            {
                // First throws if the entry assembly has no AssemblyTitleAttribute.
                var attributes = (AssemblyTitleAttribute)assembly
                    .GetCustomAttributes(typeof(AssemblyTitleAttribute), false)
                    .First();
                ApplicationName = attributes.Title;
            }
            else
            {
                ApplicationName = "Tests";
            }

            base.Initialize(ApplicationName, col);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // Set overrides
            var registrySettingsStoreConfigAttribute = (RegistrySettingsStoreConfigAttribute)((Type)context["SettingsClassType"]).GetCustomAttributes(typeof(RegistrySettingsStoreConfigAttribute), true).FirstOrDefault();

            // A settings class attribute may replace the key name and the view; both changes
            // persist on this provider instance and affect later saves as well.
            if (registrySettingsStoreConfigAttribute != null)
            {
                if (!string.IsNullOrEmpty(registrySettingsStoreConfigAttribute.Scope))
                {
                    ApplicationName = registrySettingsStoreConfigAttribute.Scope;
                }
                View = registrySettingsStoreConfigAttribute.View;
            }

            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty setting in collection)
            {
                var value = new SettingsPropertyValue(setting)
                {
                    IsDirty = false,
                    SerializedValue = GetSetting(setting)
                };
                values.Add(value);
            }

            return values;
        }

        /// <summary>
        /// Reads the default view first and falls back to the 32-bit view only for Duplicate, so a
        /// value in the default view wins when both views exist.
        /// </summary>
        private object GetSetting(SettingsProperty setting)
        {
            // First try the default hive, which for x64 is the 64 bit one.
            var value = RegistryHelper.GetSetting<object>(Microsoft.Win32.Registry.LocalMachine, ApplicationName, setting.Name);

            // If we have a duplicate view though, look in the 32 bit hive too.
            if (value == null && View == RegistrySettingsView.Duplicate)
            {
                // The opened base key is disposed as soon as the lookup ends.
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                // Optimization: if we're running on 32 bit, the Registry.LocalMachine reference is basically already
                // pointing to the view we need. However, this seems to be better, as opening it again returns a distinct
                // RegistryKey object which is faster to dispose when we're done.
                {
                    value = RegistryHelper.GetSetting<object>(baseKey, ApplicationName, setting.Name);
                }
            }
            return value;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            // Keys are collected as they are opened so the finally block can dispose every key
            // that was opened, even if opening the second key or a write throws.
            var hives = new System.Collections.Generic.List<RegistryKey>();
            try
            {
                // First get a reference to the default hive. For x64, this is the 64 bit view.
                var hive64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);
                hives.Add(hive64);

                // If we have a duplicate view, also get a reference to the 32 bit hive.
                if (View == RegistrySettingsView.Duplicate)
                {
                    var hive32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    hives.Add(hive32);
                }

                foreach (SettingsPropertyValue setting in collection)
                {
                    // With Duplicate, each value is written to both views so that 32-bit and
                    // 64-bit readers see the same settings.
                    foreach (var hive in hives)
                    {
                        SetSetting(setting, hive);
                    }
                }
            }
            finally
            {
                foreach (var hive in hives)
                {
                    hive.Dispose();
                }
            }
        }

        private void SetSetting(SettingsPropertyValue setting, RegistryKey hive)
        {
            // A null serialized value clears the stored entry rather than writing a null value.
            if (setting.SerializedValue != null)
            {
                RegistryHelper.SetSetting(hive, ApplicationName, setting.Name, setting.SerializedValue);
            }
            else
            {
                RegistryHelper.ClearSetting(hive, ApplicationName, setting.Name);
            }
        }
    }
}

using System;
using System.Configuration;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.Win32;
using System.Reflection;
using System.Collections.Generic;

namespace Talmevel.Shared.Registry
{
    /// <summary>
    /// Provider for a setting class that is not installed per-user. These settings will be stored in the HKLM key, without
    /// the SID from HKCU.
    /// </summary>
    public class RegistrySettingsStore : SettingsProvider
    {
        /// <summary>
        /// This is overwritten by RegistrySettingsStoreConfigAttribute when the settings class
        /// carries one.
        /// </summary>
        public RegistryHive Hive { get; set; } = RegistryHive.LocalMachine;

        public RegistrySettingsStore() : base() { }

        /// <summary>
        /// The app name is used as the scope name, unless the settings class sets a scope through RegistrySettingsStoreConfigAttribute
        /// </summary>
        public override string ApplicationName { get; set; }

        public RegistrySettingsView View { get; private set; }





        public override void Initialize(string name, NameValueCollection col)
        {
            Assembly ent = Assembly.GetEntryAssembly();
            if (null != ent)
            {
                // First() throws if the entry assembly has no AssemblyTitleAttribute.
                AssemblyTitleAttribute ata = (AssemblyTitleAttribute)ent.GetCustomAttributes(typeof(AssemblyTitleAttribute), false).First();
                ApplicationName = ata.Title;
            }
            else
            {
                //Only applicable if testing through VisualStudio or NUnit possibly
                ApplicationName = "Tests";
            }
            // The application title is passed as the provider name, not the name argument.
            base.Initialize(ApplicationName, col);
        }



        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            // The attribute is read on every load, so Hive, scope and view change this shared
            // provider's state before any value is read.
            RegistrySettingsStoreConfigAttribute attr = (RegistrySettingsStoreConfigAttribute)((Type)context["SettingsClassType"]).GetCustomAttributes(typeof(RegistrySettingsStoreConfigAttribute), true).FirstOrDefault();
            if (attr != null)
            {
                Hive = attr.Hive;
                if (!string.IsNullOrEmpty(attr.Scope))
                {
                    ApplicationName = attr.Scope;
                }
                // Without the attribute, View keeps its default of Single.
                View = attr.View;
            }

            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty setting in collection)
            {
                SettingsPropertyValue value = new SettingsPropertyValue(setting);
                // Loaded values start clean, so they are written back only if changed.
                value.IsDirty = false;
                value.SerializedValue = GetSetting(setting);
                values.Add(value);
            }
            return values;
        }



        private object GetSetting(SettingsProperty setting)
        {
            //The OpenBaseKey function chooses either a 32 or 64 bit registry deliberately here
            using (RegistryKey pRootKey = RegistryKey.OpenBaseKey(Hive, RegistryView.Default))
            {
                object ret;
                if (!RegistryHelper.TryGetSetting(pRootKey, null, ApplicationName, setting.Name, out ret))
                {
                    // The fallback to the 32-bit view happens only when the scope key is missing
                    // in the default view, not when just the value is missing. If it also fails,
                    // the result is null.
                    if (View == RegistrySettingsView.Duplicate)
                    {
                        using (RegistryKey origKey = RegistryKey.OpenBaseKey(Hive, RegistryView.Registry32))
                        {
                            RegistryHelper.TryGetSetting(origKey, null, ApplicationName, setting.Name, out ret);
                        }
                    }
                }
                return ret;
            }
        }



        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            IList<RegistryKey> roots = new List<RegistryKey>();
            try
            {
                //Write to the appropriate registry
                RegistryKey pRootKey = RegistryKey.OpenBaseKey(Hive, RegistryView.Default);
                roots.Add(pRootKey);

                // With Duplicate, every value is also written to the 32-bit view to match the read
                // fallback.
                if(View == RegistrySettingsView.Duplicate)
                {
                    RegistryKey origKey = RegistryKey.OpenBaseKey(Hive, RegistryView.Registry32);
                    roots.Add(origKey);
                }

                foreach (SettingsPropertyValue setting in collection)
                {
                    foreach(RegistryKey key in roots)
                    {
                        SetSetting(setting, key);
                    }
                }
            }
            finally
            {
                // The roots are disposed in finally, so keys opened before a failure are still
                // released.
                foreach(RegistryKey key in roots)
                {
                    key.Dispose();
                }
            }
        }



        private void SetSetting(SettingsPropertyValue setting, RegistryKey key)
        {
            // A null serialized value deletes the registry value rather than writing an empty one.
            if (setting.SerializedValue != null)
            {
                RegistryHelper.SetSetting(key, null, ApplicationName, setting.Name, setting.SerializedValue);
            }
            else
            {
                RegistryHelper.ClearSetting(key, null, ApplicationName, setting.Name);
            }
        }
    }
    /// <summary>
    /// Allows for fine level control over the parameters of writing to the registry settings store.
    /// 
    /// With the Duplicate view, settings are also written to the 32-bit registry view, and reads fall back to it
    /// when the setting is not found in the default view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegistrySettingsStoreConfigAttribute : Attribute
    {
        public RegistryHive Hive { get; set; } = RegistryHive.LocalMachine;

        public String Scope { get; set; }

        public RegistrySettingsView View { get; set; }
    }

    public enum RegistrySettingsView
    {
        Single,
        Duplicate
    }
}

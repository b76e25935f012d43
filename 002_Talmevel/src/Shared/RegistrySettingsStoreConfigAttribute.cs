using System;

namespace Talmevel.Shared
{
    /// <summary>
    /// The RegistrySettingsStoreConfig class provides configuration for creating shared settings
    /// whose scope is defined by an associated assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegistrySettingsStoreConfigAttribute : Attribute
    {
        /// <summary>
        /// The scope of the settings, typically the name of the assembly for which these settings
        /// apply.
        /// </summary>
        public String Scope { get; set; }

        /// <summary>
        /// The view of the registry, with values 32 or 64.
        /// </summary>
        public RegistrySettingsView View { get; set; }
    }
}

using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace Talmevel.Shared
{
    /// <summary>
    /// Provides static methods to access registry hives through a simple interface.
    /// </summary>
    /// <remarks>
    /// All setting names are specified in the AssemblyTitle identifier of a given assembly. If a scopeName
    /// is not specified when setting or retrieving a setting's value, the AssemblyTitle of the entry assembly is used by default.
    /// All settings will be associated with the registry key passed in by the caller.
    /// </remarks>
    public class RegistryHelper
    {
        /// <summary>
        /// The registry root for all talmevel settings.
        /// </summary>
        private const string TALMEVEL_REGISTRY_ROOT = "SOFTWARE\\Talmevel\\";

        /// <summary>
        /// Gets the value of a registry setting for the specified assembly, found in the 
        /// indicated registry key.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="pRootKey">The registry key that is the root of the value of the setting.</param>
        /// <param name="scopeName">The scope of the value, typically the name of the associated assembly.</param> 
        /// <param name="settingName">The name of the value for the associated setting.</param>
        /// <returns>The associated value of the setting, or default(T) if no setting is found</returns>
        public static T GetSetting<T>(RegistryKey pRootKey, string scopeName, string settingName)
        {
            // The key path is SOFTWARE\Talmevel\ followed by the scope, so scope "Foo" opens
            // SOFTWARE\Talmevel\Foo under the given root. It is opened read-only. A missing key
            // gives default(T).
            RegistryKey key = pRootKey.OpenSubKey(TALMEVEL_REGISTRY_ROOT + scopeName);
            if (key == null)
            {
                return default(T);
            }
            else
            {
                // The cast is an unboxing, so T must match the stored registry type exactly: a
                // DWORD comes back as int, and asking for long throws InvalidCastException. A
                // missing value gives default(T).
                return (T)key.GetValue(settingName, default(T));
            }
        }

        /// <summary>
        /// Gets the value of a registry setting for the specified assembly, found in the 
        /// indicated registry key.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="pRootKey">The registry key that is the root of the value of the setting.</param>
        /// <param name="settingName">The name of the value for the associated setting.</param>
        /// <returns>The associated value of the setting, or default(T) if no setting is found</returns>
        /// <remarks>The setting name is backed by the AssemblyTitle of a registry settings provider.</remarks>
        public static T GetSetting<T>(RegistryKey pRootKey, string settingName)
        {
            // The scope is the entry assembly's title, which is the same scope SetSetting and
            // ClearSetting use, so values round-trip. First() throws InvalidOperationException if
            // the entry assembly has no AssemblyTitleAttribute.
            AssemblyTitleAttribute titleAttribute = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false).First() as AssemblyTitleAttribute;
            return GetSetting<T>(pRootKey, titleAttribute.Title, settingName);
        }

        /// <summary>
        /// Sets the value of a setting for the entry assembly in the indicated registry
        /// key.
        /// </summary>
        /// <param name="pRootKey">The registry key that is the root of the value of the setting.</param>
        /// <param name="settingName">The name of the setting.</param>
        /// <param name="value">The value of the setting, or the value to which the setting should be set.</param>
        public static void SetSetting(RegistryKey pRootKey, string settingName, object value)
        {
            AssemblyTitleAttribute titleAttribute = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false).First() as AssemblyTitleAttribute;
            SetSetting(pRootKey, titleAttribute.Title, settingName, value);

        }

        /// <summary>
        /// Sets the value of a setting for the indicated assembly in the indicated registry
        /// key.
        /// </summary>
        /// <param name="pRootKey">The registry key that is the root of the value of the setting.</param>
        /// <param name="scopeName">The scope of the value, typically the name of the associated assembly.</param> 
        /// <param name="settingName">The name of the setting.</param>
        /// <param name="value">The value of the setting, or the value to which the setting should be set.</param>
        public static void SetSetting(RegistryKey pRootKey, string scopeName, string settingName, object value)
        {
            // CreateSubKey opens the key with write access, or creates it. Without an explicit
            // kind, SetValue stores an int as DWORD and a string as String, which is what
            // GetSetting must then ask for.
            pRootKey.CreateSubKey(TALMEVEL_REGISTRY_ROOT + scopeName).SetValue(settingName, value);
        }


        /// <summary>
        /// Deletes the stored value for the indicated setting name in the indicated registry hive.
        /// </summary>
        /// <param name="pRootKey">The registry key that is the root of the value of the setting.</param>
        /// <param name="settingName">The name of the setting whose value should be deleted.</param>
        public static void ClearSetting(RegistryKey pRootKey, string settingName)
        {
            AssemblyTitleAttribute titleAttribute = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false).First() as AssemblyTitleAttribute;
            ClearSetting(pRootKey, titleAttribute.Title, settingName);
        }

        /// <summary>
        /// Deletes the stored value for the indicated setting name in the indicated registry hive.
        /// </summary>
        /// <param name="pRootKey">The registry key that is the root of the value of the setting.</param>
        /// <param name="scopeName">The scope of the value, typically the name of the associated assembly.</param> 
        /// <param name="settingName">The name of the setting whose value should be deleted.</param>
        public static void ClearSetting(RegistryKey pRootKey, string scopeName, string settingName)
        {
            // The key is opened writable because DeleteValue needs write access. A missing key or
            // a missing value is a no-op rather than an error.
            RegistryKey key = pRootKey.OpenSubKey(TALMEVEL_REGISTRY_ROOT + scopeName, true);
            if(key != null)
            {
                key.DeleteValue(settingName, false);
            }
        }

    }
}

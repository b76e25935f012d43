/*
 * Builds registry paths of the form SOFTWARE\Talmevel\<scope>, optionally prefixed by a user SID,
 * and reads, writes and deletes named values under them. Every operation resolves its key through
 * GetSubKeyName. The RegistryKey overloads act on one open root that the caller owns and disposes.
 * The RegistryHive overloads open the hive once in its 32-bit view and once in its 64-bit view,
 * and run the same operation on each.
 */
using Microsoft.Win32;
using System.Security.Principal;
using Talmevel.Common;

namespace Talmevel.Shared.Registry
{
    public class RegistryHelper
    {
        

        /// <summary>
        /// Gets the sub-key name
        /// </summary>
        /// <param name="userSID">The security ID of the current user. Goes in HKey_Users.</param>
        /// <returns></returns>
        public static string GetSubKeyName(SecurityIdentifier userSID, string scopeName)
        {
            // A null SID gives a machine-wide path. With a SID, the path is rooted at the SID,
            // which fits HKEY_USERS. For example, "S-1-5-21-…\SOFTWARE\Talmevel\Recorder".
            if (userSID == null)
            {
                return @"SOFTWARE\Talmevel\" + scopeName;
            }
            else
            {
                return userSID.ToString() + @"\SOFTWARE\Talmevel\" + scopeName;
            }
        }

        /// <summary>
        /// Gets the value of a setting from the registry
        /// </summary>
        /// <param name="value">The value of the setting</param>
        /// <returns></returns>
        public static bool TryGetSetting<T>(RegistryKey pRootKey, SecurityIdentifier userSID, string scopeName, string settingName, out T value)
        {
            // Both checks run before any registry access; userSID may legitimately be null, which
            // selects the machine-wide path.
            ChkArg.IsNotNull(pRootKey, "pRootKey");
            ChkArg.IsNotNullOrWhiteSpace(scopeName, "scopeName");

            bool found = false;
            value = default(T);
            // OpenSubKey opens read-only and returns null when the path is absent; the using
            // disposes the key even if the cast below throws.
            using (RegistryKey subKey = pRootKey.OpenSubKey(GetSubKeyName(userSID, scopeName)))
            {
                if (subKey != null)
                {
                    // If the key exists but settingName does not, this still counts as found and
                    // yields default(T); a stored value of another type (for example a DWORD read
                    // with T = string) makes the cast throw InvalidCastException.
                    value = (T)subKey.GetValue(settingName, default(T));
                    found = true;
                }
            }

            // So false means only that the scope key itself is missing.
            return found;
        }

        public static void SetSetting(RegistryKey pRootKey, SecurityIdentifier userSID, string scopeName, string settingName, object value)
        {
            ChkArg.IsNotNull(pRootKey, "pRootKey");
            ChkArg.IsNotNullOrWhiteSpace(scopeName, "scopeName");

            // CreateSubKey opens the key writable and creates any missing keys along the path.
            using (RegistryKey subKey = pRootKey.CreateSubKey(GetSubKeyName(userSID, scopeName)))
            {
                // The registry value kind is inferred from the runtime type of value, e.g. int
                // becomes DWORD and string becomes String.
                subKey.SetValue(settingName, value);
            }
        }

        /// <summary>
        /// No checks here: the inner overload validates, so bad arguments fail after the 32-bit
        /// view is opened. On 32-bit Windows, Registry64 falls back to the 32-bit view, so the same
        /// key is written twice.
        /// </summary>
        public static void SetSetting(RegistryHive hive, SecurityIdentifier userSID, string scopeName, string settingName, object value)
        {
            using (RegistryKey hive32 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32))
            {
                SetSetting(hive32, userSID, scopeName, settingName, value);
            }

            using (RegistryKey hive64 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            {
                SetSetting(hive64, userSID, scopeName, settingName, value);
            }
        }



        public static bool ClearSetting(RegistryKey pRootKey, SecurityIdentifier userSID, string scopeName, string settingName)
        {
            ChkArg.IsNotNull(pRootKey, "pRootKey");
            ChkArg.IsNotNullOrWhiteSpace(scopeName, "scopeName");

            bool result = false;
            // Opened writable because DeleteValue needs write access.
            using (RegistryKey subKey = pRootKey.OpenSubKey(GetSubKeyName(userSID, scopeName), true))
            {
                if (subKey != null)
                {
                    // throwOnMissingValue should be false, as ClearSetting can be legitimately called even if the value doesn't exist.
                    subKey.DeleteValue(settingName, throwOnMissingValue: false);

                    // True means the scope key existed, whether or not the value was there.
                    result = true;
                }
            }

            return result;
        }



        public static bool ClearSetting(RegistryHive hive, SecurityIdentifier userSID, string scopeName, string settingName)
        {
            bool result = false;
            using (RegistryKey hive32 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32))
            {
                // |= does not short-circuit, so both views are always cleared; e.g. key present
                // only in the 32-bit view gives false | true = true.
                result |= ClearSetting(hive32, userSID, scopeName, settingName);
            }

            using (RegistryKey hive64 = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            {
                result |= ClearSetting(hive64, userSID, scopeName, settingName);
            }

            return result;
        }
    }
}

using Talmevel.Common;
using Microsoft.Win32;
using System.Security.Principal;

namespace Talmevel.Shared.Registry
{
    /// <summary>
    /// Describes a configurable name-value pair that is stored as a setting in the registry, as a value
    /// scoped under "SOFTWARE/Talmevel/scopeName", where scopeName varies.
    /// 
    /// In HKLM, the setting is called SOFTWARE/Talmevel/scopeName/settingName
    /// In HKU, the setting is called [UserSID]/SOFTWARE/Talmevel/scopeName/settingName
    /// </summary>
    public class RegistrySetting
    {
        /// <summary>
        /// The hive that holds the setting. The Users hive is used for per-user settings.
        /// </summary>
        public RegistryHive Hive { get; private set; }

        /// <summary>
        /// This is null for machine-wide settings and set only by the SID constructors.
        /// </summary>
        public SecurityIdentifier UserSecurityIdentifier { get; private set; }

        /// <summary>
        /// The open key in the registry that is used to scope this setting. For example, setting scopeName to "RemoteRecorder"
        /// means than when we do read and writes in the registry, they will be directed toward SOFTWARE/Talmevel/RemoteRecorder/SETTING_NAME
        /// </summary>
        public string ScopeName { get; private set; }

        /// <summary>
        /// The registry key, under the scopeName key, that we should be using to manage the setting.
        /// </summary>
        public string SettingName { get; private set; }

        /// <summary>
        /// The name of the setting to use in Installer packaging. This value is not needed during deployed app execution.
        /// </summary>
        public string InstallerValueName { get; private set; }

        /// <summary>
        /// This overload is for machine or other hives. Users is rejected because per-user settings
        /// need a SID.
        /// </summary>
        public RegistrySetting(RegistryHive hive, string scopeName, string settingName, string installerValueName)
        {
            //The Users hive is reserved for user settings, created with a user SID
            ChkArg.AreNotEqual(hive, RegistryHive.Users, "hive");
            ChkArg.IsNotNullOrWhiteSpace(scopeName, "scopeName");
            ChkArg.IsNotNullOrWhiteSpace(settingName, "settingName");
            ChkArg.IsNotNullOrWhiteSpace(installerValueName, "installerValueName");

            Hive = hive;
            ScopeName = scopeName;
            SettingName = settingName;
            InstallerValueName = installerValueName;
        }



        public RegistrySetting(SecurityIdentifier userSid, string scopeName, string settingName, string installerValueName)
        {
            ChkArg.IsNotNull(userSid, "userSid");
            ChkArg.IsNotNullOrWhiteSpace(scopeName, "scopeName");
            ChkArg.IsNotNullOrWhiteSpace(settingName, "settingName");
            ChkArg.IsNotNullOrWhiteSpace(installerValueName, "installerValueName");

            // Per-user settings always live in HKEY_USERS under the SID.
            Hive = RegistryHive.Users;
            UserSecurityIdentifier = userSid;
            ScopeName = scopeName;
            SettingName = settingName;
            InstallerValueName = installerValueName;
        }



        /// <summary>
        /// InstallerValueName stays null with this overload.
        /// </summary>
        public RegistrySetting(RegistryHive hive, string scopeName, string settingName)
        {
            //The Users hive is reserved for user settings, created with a user SID
            ChkArg.AreNotEqual(hive, RegistryHive.Users, "hive");
            ChkArg.IsNotNullOrWhiteSpace(scopeName, "scopeName");
            ChkArg.IsNotNullOrWhiteSpace(settingName, "settingName");

            Hive = hive;
            ScopeName = scopeName;
            SettingName = settingName;
        }



        public RegistrySetting(SecurityIdentifier userSid, string scopeName, string settingName)
        {
            ChkArg.IsNotNull(userSid, "userSid");
            ChkArg.IsNotNullOrWhiteSpace(scopeName, "scopeName");
            ChkArg.IsNotNullOrWhiteSpace(settingName, "settingName");

            Hive = RegistryHive.Users;
            UserSecurityIdentifier = userSid;
            ScopeName = scopeName;
            SettingName = settingName;
        }
    }
}

/*
 * Supplies the timeout used by the S3 and Glacier clients, with a two-hour default.
 */
using System;

using Talmevel.Settings;
using Talmevel.Settings.LegacyXml;

namespace Talmevel.Storage.S3
{
    [FromAppConfig("Talmevel.Storage.Properties.Settings")]
    public class Settings : SettingsProvider<Settings>
    {
        public TimeSpan S3ClientTimeout { get; private set; } = TimeSpan.FromHours(2);
    }
}

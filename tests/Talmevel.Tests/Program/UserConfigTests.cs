/*
 * Writes a truncated user.config where the per-user settings of this executable live, checks that
 * UserConfigValidator rejects it with a ConfigurationException, then lets UserConfigRepairer move
 * it aside and checks that exactly one backup remains and validation passes again.
 */
using System;
using System.Configuration;
using System.IO;
using Talmevel.Recorder;
using Xunit;

namespace Talmevel.Tests.Program
{
    public class UserConfigTests
    {
        [Fact]
        public void BrokenUserConfig_FailsValidation_AndIsSetAsideByTheRepairer()
        {
            // The path runs company folder, then executable folder, then version folder, then
            // user.config; the three folders are taken apart below by stepping up one level at a
            // time.
            string userConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
            string versionFolder = Path.GetDirectoryName(userConfig);
            string executableFolder = Path.GetDirectoryName(versionFolder);
            string companyFolder = Path.GetDirectoryName(executableFolder);
            Directory.CreateDirectory(versionFolder);
            // The unterminated element makes the file unparsable as XML.
            File.WriteAllText(userConfig, "<configuration><userSettings><broken");
            try
            {
                Assert.False(UserConfigValidator.ValidateConfiguration(Talmevel.Recorder.Properties.Settings.Default, out Exception invalid));
                Assert.IsAssignableFrom<ConfigurationException>(invalid);

                // The repairer finds the executable's user.config below the company folder and moves it aside.
                var repairer = new UserConfigRepairer(Path.GetFileName(executableFolder).Split('_')[0], "user.config",
                    Path.GetDirectoryName(companyFolder), Path.GetDirectoryName(companyFolder), new[] { Path.GetFileName(companyFolder) });
                Assert.True(repairer.ResetConfiguration(out Exception repairError));
                Assert.Null(repairError);

                Assert.False(File.Exists(userConfig));
                // The broken file is renamed to a single user.config.backup.* file in the same
                // folder rather than deleted.
                Assert.Single(Directory.GetFiles(versionFolder, "user.config.backup.*"));
                Assert.True(UserConfigValidator.ValidateConfiguration(Talmevel.Recorder.Properties.Settings.Default, out Exception none), none?.ToString());
                Assert.Null(none);
            }
            finally
            {
                // Deleted in finally, backup included, so no broken or backed-up config outlives
                // the test.
                Directory.Delete(versionFolder, true);
            }
        }
    }
}

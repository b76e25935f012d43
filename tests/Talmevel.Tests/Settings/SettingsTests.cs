/*
 * Checks a settings class built on SettingsProvider whose section is named after its namespace.
 * The default instance layers a JSON file under override environment variables. Load and Save
 * round-trip a file, keeping other sections and writing only changed values. The override log
 * masks secret values.
 */
using System;
using System.IO;
using Talmevel.Settings;
using Xunit;

namespace Talmevel.Tests.Settings.Sample
{
    /// <summary>
    /// The namespace Talmevel.Tests.Settings.Sample is both the section name in the JSON files and
    /// the prefix of the override variables, so moving this class changes which settings it reads.
    /// </summary>
    public class SampleSettings : SettingsProvider<SampleSettings>
    {
        public string Endpoint { get; private set; } = "http://default";
        public int RetryCount { get; private set; } = 3;
        public string QueuePassword { get; private set; } = "";

        /// <summary>
        /// Sets Endpoint only and leaves RetryCount at its default of 3, which is why the saved
        /// file has no RetryCount.
        /// </summary>
        public SampleSettings With(string endpoint) { Endpoint = endpoint; return this; }
    }
}

namespace Talmevel.Tests.Settings
{
    using Talmevel.Tests.Settings.Sample;

    public class SettingsTests
    {
        [Fact]
        public void Default_LayersTheJsonFileUnderTheOverrideEnvironmentVariables()
        {
            // web.json (the file read when there is no entry assembly) sets Endpoint; test.runsettings sets
            // OVERRIDE_Talmevel.Tests.Settings.Sample__RetryCount=7 for the test process.
            Assert.Equal("http://from-web-json", SampleSettings.Default.Endpoint);
            Assert.Equal(7, SampleSettings.Default.RetryCount);
        }

        [Fact]
        public void Load_ThenSave_RoundTripsOnlyChangedValues_AndKeepsOtherSections()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var file = Path.Combine(dir, "app.json");
            File.WriteAllText(file, "{ \"Talmevel.Tests.Settings.Sample\": { \"Endpoint\": \"http://file\", \"RetryCount\": 5 } }");
            var loaded = SampleSettings.Load(file);
            Assert.Equal("http://file", loaded.Endpoint);
            // The file says 5, but the override variable's 7 takes precedence.
            Assert.Equal(7, loaded.RetryCount);

            var saved = Path.Combine(dir, "saved.json");
            File.WriteAllText(saved, "{ \"Other.Namespace\": { \"Kept\": \"yes\" } }");
            // With shouldAppend the values are merged into the existing file, so Other.Namespace
            // survives the save.
            new SampleSettings().With("http://saved").Save(saved, shouldAppend: true);
            var text = File.ReadAllText(saved);
            Assert.Contains("Other.Namespace", text);
            Assert.DoesNotContain("RetryCount", text);
            Assert.Equal("http://saved", SampleSettings.Load(saved).Endpoint);
        }

        [Fact]
        public void GetAllOverridesForLogging_MasksSecretsButNotOtherValues()
        {
            var (required, _) = Overrides.GetAllOverridesForLogging();
            Assert.Contains("Talmevel.Tests.Settings.Sample:Endpoint = http://from-web-json", required);
            // The secret is logged masked, with only its tail readable, and its plain value must
            // not appear anywhere in the list.
            Assert.Contains("Talmevel.Tests.Settings.Sample:QueuePassword = ***************cret", required);
            Assert.DoesNotContain("hunter2", required);
        }
    }
}

/*
 * Checks how InstanceMetadata picks its compute environment. With the default settings it reports
 * Deployed, region us-east-1 and the machine name. When hosted but the metadata endpoint does not
 * answer, it falls back to the same values. Pointed at the moto server, it reports Aws with moto's
 * instance ID and region. Shared settings and an environment variable are changed and restored in
 * finally, and the moto collection gives the class its one shared MotoServer.
 */
using System;
using StandInServers;
using Talmevel.Cloud.Common.ComputeEnvironment;
using Xunit;
using CloudSettings = Talmevel.Cloud.Common.Settings;
using ComputeEnvironmentType = Talmevel.Cloud.Common.ComputeEnvironmentType;

namespace Talmevel.Tests.Cloud
{
    [Collection("moto")]
    public class ComputeEnvironmentTests
    {
        private readonly MotoServer moto;

        public ComputeEnvironmentTests(MotoServer moto)
        {
            this.moto = moto;
        }

        /// <summary>
        /// Sets a property of the shared Settings.Default by name through reflection; a name that
        /// is not a property makes GetProperty return null and the call throw
        /// NullReferenceException. The change lasts for the whole process until it is set back.
        /// </summary>
        private static void SetSetting(string name, object value) =>
            typeof(CloudSettings).GetProperty(name).SetValue(CloudSettings.Default, value);

        [Fact]
        public void InstanceMetadata_FallsBackToSettingsOffAws_AndReadsTheMetadataServiceWhenHosted()
        {
            // Not hosted (the default settings): the fallback region and environment, and the machine name.
            Assert.Equal(ComputeEnvironmentType.Deployed, InstanceMetadata.ComputeEnvironmentType);
            Assert.Equal("us-east-1", InstanceMetadata.Region);
            Assert.Equal(Environment.MachineName, InstanceMetadata.InstanceID);
            Assert.Equal("deployed", InstanceMetadata.Environment);

            // Kept so that finally can put the original endpoint back for later tests.
            var endpoint = CloudSettings.Default.InstanceMetadataEndpoint;
            // The AWS SDK reads this variable; "false" lets it query the metadata endpoint, and
            // finally sets it to "true" again.
            Environment.SetEnvironmentVariable("AWS_EC2_METADATA_DISABLED", "false");
            SetSetting(nameof(CloudSettings.IsTalmevelHosted), true);
            // The first endpoint is a free loopback port where nothing answers, so the lookup has
            // to fall back to the deployed values.
            try
            {
                // Hosted, but nothing answers at the metadata address: the deployed settings again.
                SetSetting(nameof(CloudSettings.InstanceMetadataEndpoint), "http://127.0.0.1:" + HttpStandIn.FreePort());
                Assert.Equal(ComputeEnvironmentType.Deployed, InstanceMetadata.ComputeEnvironmentType);
                Assert.Equal(Environment.MachineName, InstanceMetadata.InstanceID);

                // moto answers the instance metadata paths, so the lookup now succeeds and reports
                // an AWS instance.
                SetSetting(nameof(CloudSettings.InstanceMetadataEndpoint), moto.Url);
                var current = InstanceMetadata.Current;
                Assert.Equal(ComputeEnvironmentType.Aws, current.ComputeEnvironmentType);
                Assert.Equal("i-fake", current.InstanceID);
                Assert.Equal("us-east-1", current.Region);
                // moto's instance i-fake carries no Environment or Role tags.
                Assert.Null(current.Environment);
            }
            finally
            {
                // Restored even when an assertion fails, so later tests see the unhosted defaults.
                SetSetting(nameof(CloudSettings.IsTalmevelHosted), false);
                SetSetting(nameof(CloudSettings.InstanceMetadataEndpoint), endpoint);
                Environment.SetEnvironmentVariable("AWS_EC2_METADATA_DISABLED", "true");
            }
        }
    }
}

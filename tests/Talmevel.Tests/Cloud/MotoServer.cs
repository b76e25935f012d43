using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Amazon;
using Amazon.Runtime.Internal;
using Xunit;

namespace Talmevel.Tests.Cloud
{
    /// <summary>
    /// Starts `python3 -m moto.server` on a free port of 127.0.0.1 and points the AWS SDK at it through the SDK's own
    /// settings (AWS_ENDPOINT_URL, AWS_EC2_METADATA_SERVICE_ENDPOINT, AWS_REGION, a stored "default" profile), so the
    /// code under test builds its clients as it does in production. moto also answers the instance metadata paths.
    /// </summary>
    public sealed class MotoServer : IDisposable
    {
        private readonly Process process;

        public string Url { get; }

        public MotoServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}";
            // moto's metadata service lacks iam/info, which the SDK's instance-profile credentials read first.
            const string launch = "import sys, json, moto.instance_metadata.responses as m; m.INSTANCE_METADATA['iam/info'] = json.dumps("
                + "dict(Code='Success', InstanceProfileArn='arn:aws:iam::123456789012:instance-profile/moto')); from moto.server import main; main(sys.argv[1:])";
            process = Process.Start(new ProcessStartInfo("python3", $"-c \"{launch}\" -H 127.0.0.1 -p {port}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            WaitUntilAnswering();

            var credentials = Path.Combine(Path.GetTempPath(), "moto-" + port + ".credentials");
            File.WriteAllText(credentials, "[default]\naws_access_key_id = test\naws_secret_access_key = test\n");
            AWSConfigs.AWSProfilesLocation = credentials;
            Environment.SetEnvironmentVariable("AWS_ACCESS_KEY_ID", "test");
            Environment.SetEnvironmentVariable("AWS_SECRET_ACCESS_KEY", "test");
            Environment.SetEnvironmentVariable("AWS_REGION", "us-east-1");
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", Url);
            Environment.SetEnvironmentVariable("AWS_EC2_METADATA_SERVICE_ENDPOINT", Url);
            ResetSdkConfiguration();
        }

        /// <summary>The SDK reads its environment once; apart, so that Mono's JIT does not read it before it is set.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetSdkConfiguration() => FallbackInternalConfigurationFactory.Reset();

        private void WaitUntilAnswering()
        {
            for (var i = 0; i < 300; i++)
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        client.DownloadString(Url + "/moto-api/");
                        return;
                    }
                }
                catch (WebException) when (!process.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("moto.server did not start");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", null);
            Environment.SetEnvironmentVariable("AWS_EC2_METADATA_SERVICE_ENDPOINT", null);
            ResetSdkConfiguration();
            if (!process.HasExited)
            {
                process.Kill();
            }
            // Its output is read until it is gone: disposed before, the reads (under Mono) go on in the descriptors
            // the next started process gets, and take that process's output.
            process.WaitForExit();
            process.Dispose();
        }
    }

    [CollectionDefinition("moto")]
    public class MotoCollection : ICollectionFixture<MotoServer>
    {
    }
}

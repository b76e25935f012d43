/*
 * Builds a private gateway instance that one test class shares. The constructor copies each .jcfg
 * template into a fresh temp folder with both free ports filled in. It then starts the process
 * with that folder and a log file, and polls until both ports accept connections. Only after that
 * does it register Token through the admin API, so every client from Client() can authenticate.
 * Dispose stops the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using StandInServers;
using Talmevel.Tests.Tasks;
using Talmevel.WebRtc.Janus.Api;
using Talmevel.WebRtc.Janus.Manager;

namespace Talmevel.Tests.WebRtcJanus
{
    /// <summary>
    /// Starts Debian's janus on 127.0.0.1 with the config in janus-config/ (HTTP transport and admin API on free
    /// ports, videoroom and echotest plugins, token auth, 3 s session timeout) and registers a token for the tests.
    /// </summary>
    public sealed class JanusFixture : IDisposable
    {
        /// <summary>
        /// AdminSecret authenticates the fixture's and the tests' admin clients. Token is the
        /// credential that Client() sends on every gateway request.
        /// </summary>
        public const string AdminSecret = "talmevel-test-admin";
        public const string Token = "talmevel-test-token";

        private readonly Process janus;

        public string Endpoint { get; }
        public string AdminEndpoint { get; }
        public string LogFile { get; }

        public JanusFixture()
        {
            // Both ports are chosen before the config files are written, because the templates
            // carry them as @HTTP_PORT@ and @ADMIN_PORT@ placeholders.
            int httpPort = HttpStandIn.FreePort(), adminPort = HttpStandIn.FreePort();
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "janus-" + Guid.NewGuid().ToString("N"))).FullName;
            var source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebRtcJanus", "janus-config");
            foreach (var file in Directory.GetFiles(source, "*.jcfg"))
            {
                File.WriteAllText(Path.Combine(dir, Path.GetFileName(file)), File.ReadAllText(file)
                    .Replace("@HTTP_PORT@", httpPort.ToString()).Replace("@ADMIN_PORT@", adminPort.ToString()));
            }

            this.LogFile = Path.Combine(dir, "janus.log");
            // The log path is kept so that a failed start can report what the gateway wrote.
            this.janus = Process.Start(new ProcessStartInfo("janus", $"-F \"{dir}\" -N -o -L \"{this.LogFile}\"") { UseShellExecute = false });
            this.Endpoint = $"http://127.0.0.1:{httpPort}/janus";
            this.AdminEndpoint = $"http://127.0.0.1:{adminPort}/admin";

            var deadline = DateTime.UtcNow.AddSeconds(20);
            // Polls every 100 ms for at most 20 s. It ends early with an exception if the process
            // exits, attaching the log when one exists.
            while (!(RabbitMqServer.Listening(httpPort) && RabbitMqServer.Listening(adminPort)))
            {
                if (this.janus.HasExited || DateTime.UtcNow > deadline)
                {
                    throw new InvalidOperationException("janus did not start:\n" + (File.Exists(this.LogFile) ? File.ReadAllText(this.LogFile) : ""));
                }
                Thread.Sleep(100);
            }

            // Without this token the gateway refuses the clients that Client() creates.
            var added = new JanusAdministrator(new JanusAdminApiClient(this.AdminEndpoint, AdminSecret)).AddToken(Token);
            if (!added.Success)
            {
                throw new InvalidOperationException(added.ErrorMessage);
            }
        }

        /// <summary>
        /// Each call returns a new client that carries the registered token.
        /// </summary>
        public JanusApiClient Client() => new JanusApiClient(this.Endpoint, Token);

        public void Dispose()
        {
            // Kills the process only if it is still running, then waits up to 5 s for it to exit.
            if (!this.janus.HasExited)
            {
                this.janus.Kill();
                this.janus.WaitForExit(5000);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using StandInServers;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Filters;
using Talmevel.Data.Public.Models;
using Talmevel.Recorder;
using RecorderCommon = Talmevel.Recorder.Common;
using Talmevel.Recorder.Properties;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using Talmevel.Tests.Network;
using Talmevel.Tests.Recorder;
using Xunit;

namespace Talmevel.Tests.Program
{
    [Collection("moto")]
    public class LoginManagerTests : RecordingFolderTests
    {
        /// <summary>
        /// The recorder asks its server (a host name) for folders over https only; the test hands those requests to the
        /// stand-in's plain http address.
        /// </summary>
        private class ToStandIn : IWebRequestCreate
        {
            private readonly Uri standIn;

            public ToStandIn(string baseUrl)
            {
                standIn = new Uri(baseUrl);
            }

            public WebRequest Create(Uri uri) => WebRequest.CreateDefault(new UriBuilder(uri) { Scheme = standIn.Scheme, Host = standIn.Host, Port = standIn.Port }.Uri);
        }

        /// <summary>
        /// Stands for the recorder's UI thread: the SOAP client hands its completions to the context it was called on,
        /// and here they are only counted. Anything else posted to it runs, as on the UI thread: under Mono, a web
        /// request whose request stream was ready at once awaits its response on the caller's context.
        /// </summary>
        private class UiThread : SynchronizationContext
        {
            public int Posted;

            public override void Post(SendOrPostCallback d, object state)
            {
                if (d.Target is Talmevel.Recorder.RecorderService.Recorder)
                {
                    Interlocked.Increment(ref Posted);
                }
                else
                {
                    base.Post(d, state);
                }
            }
        }

        [Fact]
        public void PasswordLogin_ReachesTheRecorderService_AndFoldersArePagedThroughTheRestApiWithItsCookie()
        {
            using (var server = new ProductServer().Start<ProductServer>())
            using (var uploadManager = new UploadManager(null, () => true, new FileManager(), false))
            using (var loginManager = new LoginManager(uploadManager))
            {
                server.RecorderUsers["lecturer"] = "pw";
                server.Folders[Guid.NewGuid()] = "Biology 101";
                server.Folders[Guid.NewGuid()] = "Biology 102";
                server.Folders[Guid.NewGuid()] = "Chemistry";
                string host = "recorder-" + Guid.NewGuid().ToString("N") + ".test";
                WebRequest.RegisterPrefix("https://" + host + "/", new ToStandIn(server.BaseUrl));
                SystemSettings.Default.Server = host;

                // The password login goes to the recorder service, which answers that this machine has no licence. The
                // answer is handed to the UI thread, where OnLogin sets LoginManager_RequiresLicense; OnLogin names WPF's
                // dialogs and so can't run under Mono: the job is followed here up to that hand-over and the login's cookie.
                var uiThread = new UiThread();
                SynchronizationContext caller = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(uiThread);
                try
                {
                    // The window sends the password encrypted (CryptographyHelpers.Encrypt); a wrong one is refused.
                    Assert.True(loginManager.LoginAsync(ok => { }, server.BaseUrl, "lecturer", CryptographyHelpers.Encrypt("wrong")));
                    Assert.True(SpinWait.SpinUntil(() => uiThread.Posted == 1, 20000));
                    Assert.Null(RecorderCommon.GetLoginCookie(loginManager.CourseCastClient));
                    Assert.True(loginManager.LoginAsync(ok => { }, server.BaseUrl, "lecturer", CryptographyHelpers.Encrypt("pw")));
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(caller);
                }

                Assert.True(SpinWait.SpinUntil(() => uiThread.Posted == 2, 20000));
                Assert.Equal(LoginStatus.LoggingIn, loginManager.LoginStatus);
                Assert.NotNull(RecorderCommon.GetLoginCookie(loginManager.CourseCastClient));
                Assert.Contains("<userName>lecturer</userName>", server.Received.Last().BodyText);

                // The folder list goes with the cookie the login set, one page at a time.
                var filter = new FolderFilter { FolderSet = FolderSet.Personal, SearchTerm = "Biology", IncludePersonalFolders = true };
                Assert.True(loginManager.MakeGetRequest("Talmevel/Api/folders", new PagingParameters { Page = 0, PageSize = 1, ComputeTotalCount = true }, filter,
                    out List<Folder> first, out bool moreAfterFirst, out int total));
                Assert.True(loginManager.MakeGetRequest("Talmevel/Api/folders", new PagingParameters { Page = 1, PageSize = 1 }, filter,
                    out List<Folder> second, out bool moreAfterSecond, out _));

                Assert.Equal(new[] { "Biology 101", "Biology 102" }, first.Concat(second).Select(f => f.Name));
                Assert.Equal(2, total);
                Assert.True(moreAfterFirst);
                Assert.False(moreAfterSecond);
                Assert.Equal("Page=1&PageSize=1&ComputeHasMorePages=True&FolderSet=Personal&SearchTerm=Biology&IncludePersonalFolders=True",
                    string.Join("&", server.Received.Last().Query.Select(q => q.Key + "=" + q.Value)));
                SystemSettings.Default.Server = null;
            }
            MonoPipeListener.ReleaseAccept(LoginManager.OAuthLoginServiceAddress);
        }
    }
}

using System.Web.Services.Protocols;
using StandInServers;

using Talmevel.Recorder.RecorderService;
using Xunit;
using RecorderCommon = Talmevel.Recorder.Common;
using RecorderClient = Talmevel.Recorder.RecorderService.Recorder;

namespace Talmevel.Tests.Recorder
{
    public class RecorderServiceLoginTests
    {
        [Fact]
        public void UploadServiceLogin_ThroughTheSoapClient_IsAnsweredWithTheLicenceUnavailable_AndAnUnservedOperationWithAFault()
        {
            using (var server = new ProductServer().Start<ProductServer>())
            {
                server.RecorderUsers["uploader"] = "secret";
                Talmevel.Recorder.Properties.Common.Default["UploadServiceLogin"] = "uploader";
                // The credential setting holds the encrypted password, so the test encrypts the
                // same secret that the server expects for this user.
                Talmevel.Recorder.Properties.Common.Default["UploadServiceCredential"] = Talmevel.Shared.Helpers.CryptographyHelpers.Encrypt("secret");

                LoginResult result = RecorderCommon.LoginAsUploadService(server.BaseUrl, out RecorderClient recorder);

                Assert.True(result.LoginSuccess);
                Assert.Equal(MachineLicenseStatus.Unavailable, result.LicenseStatus);
                Assert.Equal(server.UploadApiEndpoint, result.RuntimeConfig.UploadApiEndpoint);
                Assert.NotNull(RecorderCommon.GetLoginCookie(recorder));
                Assert.Throws<SoapException>(() => recorder.GetSessionGroups());

                // Only the stored credential changes, so the second login fails on the password
                // alone; the out parameter is reused, and the new client carries no cookie.
                Talmevel.Recorder.Properties.Common.Default["UploadServiceCredential"] = Talmevel.Shared.Helpers.CryptographyHelpers.Encrypt("wrong");
                Assert.False(RecorderCommon.LoginAsUploadService(server.BaseUrl, out recorder).LoginSuccess);
                Assert.Null(RecorderCommon.GetLoginCookie(recorder));
            }
        }
    }
}

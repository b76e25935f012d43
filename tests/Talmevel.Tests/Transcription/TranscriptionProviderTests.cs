using System;
using System.IO;
using System.Linq;
using System.Threading;
using StandInServers;
using Talmevel.Data;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Talmevel.Shared.Locations;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Transcription.Common;
using Talmevel.Transcription.Parsing;
using Xunit;

namespace Talmevel.Tests.Transcription
{
    /// <summary>
    /// The provider clients reach the providers' stand-in through their base-URL settings (web.json, port 47380), and
    /// report to the product-server stand-in through the task service setting (port 47390).
    /// </summary>
    public class TranscriptionProviderTests
    {
        private const int ProvidersPort = 47380;
        private const int ProductPort = 47390;

        private static string Pick(TranscriptionProviderType type)
        {
            try
            {
                var request = new TranscriptionRequestInfo { TranscriptionProvider = type, ProviderUserKey = "key" };
                return TranscriptionProviderClientFactory.Default.CreateProviderClientForRequest(request, null, null, null, null, null).GetType().Name;
            }
            catch (Exception e)
            {
                return e.GetType().Name;
            }
        }

        private static TranscriptionRequestInfo NewRequest(TranscriptionProviderType type) => new TranscriptionRequestInfo
        {
            PublicId = Guid.NewGuid(), StreamId = Guid.NewGuid(), SessionName = "Lecture on " + type, StreamName = "Lecture on " + type, Length = TimeSpan.FromSeconds(20),
            TranscriptionProvider = type, Language = ContentLanguage.English_USA, ProviderUsername = "teacher", ProviderPassword = "secret", ProviderUserKey = "user-key",
        };

        private static ITranscriptionProviderClient ClientFor(TranscriptionRequestInfo request, ScratchSpace scratch) =>
            TranscriptionProviderClientFactory.Default.CreateProviderClientForRequest(request, AsyncContentStoreFactory.Instance, null, TranscriptionServiceClient.Default, scratch, scratch);

        [Fact]
        public void Factory_PicksTheClientOfEachProviderType()
        {
            var expected = new[]
            {
                ("DummyProviderClient", "Dummy"),
                ("ImportProviderClient", "FileImport"),
                ("AutomaticSyncClient", "AutomaticSync AutomaticSync_2_0 AutomaticSyncTest_2_0"),
                ("Cielo24Client", "Cielo24FidelityMachineProd Cielo24ProfessionalStandardProd3 Cielo24ProfessionalStandardProd1 Cielo24Professional24HourProd "
                    + "Cielo24Premium8HourProd3 Cielo24ProfessionalCriticalProd3 Cielo24Professional2DayProd3 Cielo24FidelityMachineTest Cielo24Premium8HourTest "
                    + "Cielo24ProfessionalStandardTest Cielo24ProfessionalPriorityTest Cielo24Professional24HourTest"),
                ("ThreePlayMediaClient", "ThreePlayMedia2HourProd ThreePlayMedia4HourProd ThreePlayMedia8HourProd ThreePlayMedia1DayProd ThreePlayMedia5DayProd ThreePlayMedia1DayTest"),
                ("RevClient", "RevBasicProd RevBasicTest"),
                ("VerbitClient", "VerbitStandardProd Verbit_CanWaitPriorityProd VerbitRelaxedProd VerbitUrgentProd VerbitStandardTest Verbit24HoursProd Verbit48HoursProd_1 Verbit96HoursProd VerbitASRTest"),
                ("AiMediaClient", "AiMediaProd AiMediaTest"),
                ("NotImplementedException", "Cielo24MachineProd Box BoxFree"),
            }.SelectMany(e => e.Item2.Split(' ').Select(name => (type: (TranscriptionProviderType)Enum.Parse(typeof(TranscriptionProviderType), name), client: e.Item1))).ToList();

            foreach (var (type, client) in expected)
            {
                Assert.Equal((type, client), (type, Pick(type)));
            }
            // The older providers no client serves any more are refused.
            foreach (var type in Enum.GetValues(typeof(TranscriptionProviderType)).Cast<TranscriptionProviderType>().Except(expected.Select(e => e.type)))
            {
                Assert.Equal((type, "NotSupportedException"), (type, Pick(type)));
            }
        }

        [Fact]
        public void ProviderClients_SubmitAJob_FollowIt_AndFetchItsCaptions()
        {
            var root = Path.Combine(Path.GetTempPath(), "transcription-" + Guid.NewGuid().ToString("N"));
            var store = new ContentStoreArguments(1, root, root, root, root, root, PreferredContentStoreType.Path);
            using (var providers = new TranscriptionProvidersServer(ProvidersPort).Start<TranscriptionProvidersServer>())
            using (var product = new ProductServer(ProductPort).Start<ProductServer>())
            using (var scratch = new ScratchSpace())
            {
                foreach (var type in new[]
                {
                    TranscriptionProviderType.Cielo24FidelityMachineTest, TranscriptionProviderType.VerbitStandardTest, TranscriptionProviderType.AutomaticSyncTest_2_0,
                    TranscriptionProviderType.AiMediaTest, TranscriptionProviderType.RevBasicTest, TranscriptionProviderType.ThreePlayMedia1DayTest,
                    TranscriptionProviderType.Dummy,
                })
                {
                    var request = NewRequest(type);
                    var media = Path.Combine(root, FileLocations.GetTranscriptionAudioFilename(request.StreamId));
                    Directory.CreateDirectory(Path.GetDirectoryName(media));
                    File.WriteAllBytes(media, new byte[1234]);

                    // The media is read through the input store factory; the provider clients have no use for the output one.
                    var client = ClientFor(request, scratch);
                    client.RequestTranscript(request, store, "http://127.0.0.1/media/lecture.mp4", CancellationToken.None);
                    Assert.Equal((type, TranscriptionStatus.Requested, (string)null), (type, request.Status, request.StatusInfo));

                    for (var poll = 0; poll < 5 && request.Status == TranscriptionStatus.Requested; poll++)
                    {
                        client.UpdateTranscriptionRequestStatusFromProvider(request, CancellationToken.None);
                    }
                    Assert.Equal((type, TranscriptionStatus.Ready), (type, request.Status));
                    Assert.Equal((int)TranscriptionStatus.Ready, (int)product.TranscriptionRequests[request.PublicId]["Status"]);

                    var transcript = scratch.UniqueFilePath("captions");
                    client.DownloadTranscript(request, transcript, CancellationToken.None);
                    Assert.True(CompoundCaptionParser.Default.TryParseCaptions(transcript, out var captions, out _, out var error), type + ": " + error);
                    var text = string.Join("|", captions.Select(c => c.Data));
                    // The stand-in's captions tell the job's name and the media it was given (the file uploaded, or the URL).
                    var expected = type == TranscriptionProviderType.Dummy ? new[] { "Every art and every inquiry" } : new[]
                    {
                        type == TranscriptionProviderType.RevBasicTest ? request.PublicId.ToString() : request.SessionName,
                        type == TranscriptionProviderType.Cielo24FidelityMachineTest || type == TranscriptionProviderType.AutomaticSyncTest_2_0 ? "of 1234 bytes" : "lecture.mp4",
                    };
                    Assert.All(expected, part => Assert.Contains(part, text));
                }
            }
            Directory.Delete(root, true);
        }

        [Fact]
        public void ProviderClients_FailTheRequestOnARefusal_AndCancelTheJobLeftBehind()
        {
            using (var providers = new TranscriptionProvidersServer(ProvidersPort).Start<TranscriptionProvidersServer>())
            using (var product = new ProductServer(ProductPort).Start<ProductServer>())
            using (var scratch = new ScratchSpace())
            {
                // Without a password the provider is not asked at all.
                var request = NewRequest(TranscriptionProviderType.Cielo24FidelityMachineTest);
                request.ProviderPassword = null;
                ClientFor(request, scratch).RequestTranscript(request, null, "http://127.0.0.1/media/lecture.mp4", CancellationToken.None);
                Assert.Equal((TranscriptionStatus.Failed, TranscriptionErrorType.CredentialsError), (request.Status, request.ErrorType.Value));
                Assert.Empty(providers.Received);

                // Verbit takes no media without a URL: the request fails and the job it had created is cancelled.
                request = NewRequest(TranscriptionProviderType.VerbitStandardTest);
                ClientFor(request, scratch).RequestTranscript(request, null, null, CancellationToken.None);
                Assert.Equal((TranscriptionStatus.Failed, TranscriptionErrorType.ProviderNoLongerSupportsVersion), (request.Status, request.ErrorType.Value));
                Assert.True(providers.Jobs.Values.Single().Cancelled);
                Assert.Equal((int)TranscriptionStatus.Failed, (int)product.TranscriptionRequests[request.PublicId]["Status"]);
            }
        }

        [Fact]
        public void TranscriptionServiceClient_PostsTheRequestToTheTaskService_AndThrowsOnARefusal()
        {
            using (var product = new ProductServer(ProductPort).Start<ProductServer>())
            {
                var request = new TranscriptionRequestInfo
                {
                    PublicId = Guid.NewGuid(), Status = TranscriptionStatus.Requested, Length = TimeSpan.FromMinutes(90), ProviderData = "job-7",
                };
                TranscriptionServiceClient.Default.UpdateTranscriptionRequest(request);

                var posted = product.TranscriptionRequests[request.PublicId];
                Assert.Equal((int)TranscriptionStatus.Requested, (int)posted["Status"]);
                Assert.Equal("job-7", (string)posted["ProviderData"]);
                Assert.Equal("PT1H30M", (string)posted["Length"]);

                Assert.Throws<Talmevel.Common.ChkExpectException>(() => TranscriptionServiceClient.Default.UpdateTranscriptionRequest(new TranscriptionRequestInfo()));
                Assert.Single(product.TranscriptionRequests);
            }
        }
    }
}

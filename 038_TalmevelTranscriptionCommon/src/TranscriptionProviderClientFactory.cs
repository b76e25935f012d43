/*
 * Maps a transcription request's provider enum to a configured provider client.
 * CreateProviderClientForRequest switches on request.TranscriptionProvider and either builds a
 * client directly or calls a local helper. The helpers capture the method's content store
 * factories, transcription client and scratch spaces, and pick the sleep interval, polling
 * interval and often the base URL from a production flag. Every client that takes an HttpClient
 * gets the one static DefaultHttpClient, which CreateHttpClient builds once with no overall
 * timeout. Instances come from the lazily built Default singleton, because the constructor is
 * internal.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

using Newtonsoft.Json;
using Polly;
using RestSharp;
using RestSharp.Extensions;
using RestSharp.Serialization.Json;

using Talmevel.Common;
using Talmevel.Data;
using Talmevel.Log.Application;
using Talmevel.Server.Services;
using Talmevel.Settings;
using Talmevel.Shared;
using Talmevel.Storage.ContentStore.Async;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Tasks.Common;
using Talmevel.Transcription.Common.Models;
using Talmevel.Transcription.Parsing;
using Talmevel.Tasks.Client;
using WaitAndRetry = Polly.Contrib.WaitAndRetry.Backoff;
using static Talmevel.Transcription.Common.Providers.TranscriptionSleepInterval;

namespace Talmevel.Transcription.Common
{
    /// <summary>
    /// Factory for producing a provider client from a request.
    /// </summary>
    public class TranscriptionProviderClientFactory : ITranscriptionProviderClientFactory
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode, so concurrent first reads of Default
        /// still create exactly one factory. The factory has no instance fields, so every caller
        /// shares the same behaviour.
        /// </summary>
        private static Lazy<TranscriptionProviderClientFactory> LazyDefault { get; } = new Lazy<TranscriptionProviderClientFactory>(
                () => new TranscriptionProviderClientFactory());

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>
        /// The default.
        /// </value>
        public static TranscriptionProviderClientFactory Default => LazyDefault.Value;

        /// <summary>
        /// The only HttpClient object that will be shared. Note that the default HttpClient timeout is
        /// 100s, which is not enough for some providers to download their file, so it's set to never time out.
        /// </summary>
        private static HttpClient DefaultHttpClient { get; } = CreateHttpClient();

        /// <remarks>
        /// Note that this is internal, so outside callers will not construct this class, so it cannot
        /// get subclassed.
        /// </remarks>
        internal TranscriptionProviderClientFactory()
        {
        }

        /// <summary>
        /// Implements the transcription provider client factory with stream access.
        /// </summary>
        /// <param name="request">The transcription request.</param>
        /// <param name="inputContentStoreFactory">content store access to the stream being transcribed.</param>
        /// <param name="inputScratch">Scratch Space for the input stream.</param>
        /// <param name="outputScratch">Scratch space for the output.</param>
        /// <param name="transcriptionClient">The transcription client object, in case we need to pass it to the transcription provider.</param>
        /// <returns>An implementation of a transcription provider client.</returns>
        public ITranscriptionProviderClient CreateProviderClientForRequest(
            TranscriptionRequestInfo request,
            IAsyncContentStoreFactory inputContentStoreFactory,
            IAsyncContentStoreFactory outputContentStoreFactory,
            ITranscriptionClient transcriptionClient,
            ScratchSpace inputScratch,
            ScratchSpace outputScratch)
        {
            // Every case either returns a client or throws, so control never falls past the
            // switch. The local functions after it run only when a case calls them.
            switch (request.TranscriptionProvider)
            {
                // The dummy client gets the stores, the transcription client and both scratch
                // spaces, but not the shared HttpClient.
                case TranscriptionProviderType.Dummy:
                    return new Providers.DummyProviderClient(inputContentStoreFactory, outputContentStoreFactory,
                        transcriptionClient,
                            inputScratch, outputScratch);

                // File import uses none of the method's arguments and is built with no constructor
                // arguments.
                case TranscriptionProviderType.FileImport:
                    return new Providers.ImportProviderClient();

                #region Cielo24 Variants

                // Both enum values get the same production setup: InfrequentEarly, the production
                // polling interval, base URL and partner type, and ResultTypeSrt.
                case TranscriptionProviderType.AutomaticSync:
                case TranscriptionProviderType.AutomaticSync_2_0:
                    return new Providers.AutomaticSyncClient(inputContentStoreFactory,outputContentStoreFactory,
                    transcriptionClient, inputScratch, outputScratch, DefaultHttpClient,
                            InfrequentEarly,
                            Providers.AutomaticSyncClient.ProdPollingInterval,
                            Providers.AutomaticSyncClient.ProdBaseUrl,
                            Providers.AutomaticSyncClient.ProdPartnerType,
                            Providers.AutomaticSyncClient.ResultTypeSrt);

                // The test value differs from the production ones in all five trailing arguments:
                // Quick, the test polling interval, base URL and partner type, and ResultTypeVtt
                // instead of ResultTypeSrt.
                case TranscriptionProviderType.AutomaticSyncTest_2_0:
                    return new Providers.AutomaticSyncClient(inputContentStoreFactory, outputContentStoreFactory,
                    transcriptionClient, inputScratch, outputScratch, DefaultHttpClient,
                            Quick,
                            Providers.AutomaticSyncClient.TestPollingInterval,
                            Providers.AutomaticSyncClient.TestBaseUrl,
                            Providers.AutomaticSyncClient.TestPartnerType,
                            Providers.AutomaticSyncClient.ResultTypeVtt);

                // This value is recognized but has no client, so it throws NotImplementedException
                // whose message is the enum member's name.
                case TranscriptionProviderType.Cielo24MachineProd:
                    throw new NotImplementedException(request.TranscriptionProvider.ToString());

                // These variants differ only in the four arguments given to the local helper,
                // which derives everything else from production. Traced for this case: true
                // selects InfrequentEarly, ProdPollingInterval and ProdBaseUrl, and
                // FourDayTurnaroundHours, STANDARD priority and STANDARD fidelity pass through
                // unchanged.
                case TranscriptionProviderType.Cielo24FidelityMachineProd:
                    return MakeCielo24Client(production: true,
                        turnaroundHours: Providers.Cielo24Client.FourDayTurnaroundHours,
                        priority: Cielo24Priority.STANDARD,
                        fidelity: Cielo24FidelityLevel.STANDARD);

                // Two enum values map to one configuration. A null turnaroundHours is handed
                // straight to the client constructor, so that constructor decides what null means.
                case TranscriptionProviderType.Cielo24ProfessionalStandardProd3:
                case TranscriptionProviderType.Cielo24ProfessionalStandardProd1:
                    return MakeCielo24Client(
                        production: true,
                        turnaroundHours: null,
                        priority: Cielo24Priority.STANDARD,
                        fidelity: Cielo24FidelityLevel.PROFESSIONAL);

                // Compared with the standard professional cases, only the priority changes, to
                // PRIORITY, and turnaroundHours stays null.
                case TranscriptionProviderType.Cielo24Professional24HourProd:
                    return MakeCielo24Client(
                        production: true,
                        turnaroundHours: null,
                        priority: Cielo24Priority.PRIORITY,
                        fidelity: Cielo24FidelityLevel.PROFESSIONAL);

                // Passes OneDayTurnaroundHours with PRIORITY and HIGH. The hour count in the enum
                // name and the constant's name differ, so this pairing is defined only here.
                case TranscriptionProviderType.Cielo24Premium8HourProd3:
                    return MakeCielo24Client(
                        production: true,
                        turnaroundHours: Providers.Cielo24Client.OneDayTurnaroundHours,
                        priority: Cielo24Priority.PRIORITY,
                        fidelity: Cielo24FidelityLevel.HIGH);

                // Here production is passed by position rather than by name, but it is the same
                // first parameter, set to true.
                case TranscriptionProviderType.Cielo24ProfessionalCriticalProd3:
                    return MakeCielo24Client(true,
                        turnaroundHours: Providers.Cielo24Client.CriticalTurnaroundHours,
                        priority: Cielo24Priority.CRITICAL,
                        fidelity: Cielo24FidelityLevel.PROFESSIONAL);

                // Differs from the critical case above, which uses CriticalTurnaroundHours and
                // CRITICAL priority, by using BacklogTurnaroundHours and STANDARD priority.
                case TranscriptionProviderType.Cielo24Professional2DayProd3:
                    return MakeCielo24Client(true,
                        turnaroundHours: Providers.Cielo24Client.BacklogTurnaroundHours,
                        priority: Cielo24Priority.STANDARD,
                        fidelity: Cielo24FidelityLevel.PROFESSIONAL);

                // With production false the helper picks Quick, TestPollingInterval and
                // TestBaseUrl. Turnaround, priority and fidelity match the production
                // fidelity-machine case.
                case TranscriptionProviderType.Cielo24FidelityMachineTest:
                    return MakeCielo24Client(production: false,
                        turnaroundHours: Providers.Cielo24Client.FourDayTurnaroundHours,
                        priority: Cielo24Priority.STANDARD,
                        fidelity: Cielo24FidelityLevel.STANDARD);

                // Test counterpart of the premium production case, with the same turnaround,
                // priority and fidelity.
                case TranscriptionProviderType.Cielo24Premium8HourTest:
                    return MakeCielo24Client(production: false,
                        turnaroundHours: Providers.Cielo24Client.OneDayTurnaroundHours,
                        priority: Cielo24Priority.PRIORITY,
                        fidelity: Cielo24FidelityLevel.HIGH);

                case TranscriptionProviderType.Cielo24ProfessionalStandardTest:
                    return MakeCielo24Client(production: false,
                        turnaroundHours: null,
                        priority: Cielo24Priority.STANDARD,
                        fidelity: Cielo24FidelityLevel.PROFESSIONAL);

                // Two test enum values share one configuration, with null turnaround and PRIORITY
                // priority.
                case TranscriptionProviderType.Cielo24ProfessionalPriorityTest:
                case TranscriptionProviderType.Cielo24Professional24HourTest:
                    return MakeCielo24Client(production: false,
                        turnaroundHours: null,
                        priority: Cielo24Priority.PRIORITY,
                        fidelity: Cielo24FidelityLevel.PROFESSIONAL);

                #endregion

                #region 3play Media Variants

                // These variants differ only in the turnaround member passed on. The enum names
                // and member names do not line up word for word (2Hour maps to same_day, 4Hour to
                // rush, 8Hour to expedited), so any change must follow the pairs as written here.
                case TranscriptionProviderType.ThreePlayMedia2HourProd:
                    return MakeThreePlayMediaClient(production: true,
                        turnaroundTime: ThreePlayMediaTurnaroundTime.same_day);

                case TranscriptionProviderType.ThreePlayMedia4HourProd:
                    return MakeThreePlayMediaClient(production: true,
                        turnaroundTime: ThreePlayMediaTurnaroundTime.rush);

                case TranscriptionProviderType.ThreePlayMedia8HourProd:
                    return MakeThreePlayMediaClient(production: true,
                        turnaroundTime: ThreePlayMediaTurnaroundTime.expedited);

                case TranscriptionProviderType.ThreePlayMedia1DayProd:
                    return MakeThreePlayMediaClient(production: true,
                        turnaroundTime: ThreePlayMediaTurnaroundTime.standard);

                case TranscriptionProviderType.ThreePlayMedia5DayProd:
                    return MakeThreePlayMediaClient(production: true,
                        turnaroundTime: ThreePlayMediaTurnaroundTime.extended);

                // The only test variant reuses the standard turnaround with production false.
                case TranscriptionProviderType.ThreePlayMedia1DayTest:
                    return MakeThreePlayMediaClient(production: false,
                        turnaroundTime: ThreePlayMediaTurnaroundTime.standard);

                #endregion

                #region REV Variants

                // This helper takes the base URL, API version and key from the caller, so each
                // case picks its Prod or Test constants itself. The production flag only selects
                // the sleep and polling intervals.
                case TranscriptionProviderType.RevBasicProd:
                    return MakeRevClient(production: true,
                        baseUrl: Providers.RevClient.ProdBaseUrl,
                        apiVersion: Providers.RevClient.ProdApiVersion,
                        clientApiKey: Providers.RevClient.ProdApiKey);

                case TranscriptionProviderType.RevBasicTest:
                    return MakeRevClient(production: false,
                        baseUrl: Providers.RevClient.TestBaseUrl,
                        apiVersion: Providers.RevClient.TestApiVersion,
                        clientApiKey: Providers.RevClient.TestApiKey);

                #endregion REV Variants

                // Production variants pass the request's own ProviderUserKey and differ only in
                // job profile. The key is passed through without a null check here.
                case TranscriptionProviderType.VerbitStandardProd:
                    return MakeVerbitClient(production: true, userKey: request.ProviderUserKey, jobProfile: Providers.VerbitClient.StandardProfile);

                case TranscriptionProviderType.Verbit_CanWaitPriorityProd:
                    return MakeVerbitClient(production: true, userKey: request.ProviderUserKey, jobProfile: Providers.VerbitClient.CanWaitProfile);

                case TranscriptionProviderType.VerbitRelaxedProd:
                    return MakeVerbitClient(production: true, userKey: request.ProviderUserKey, jobProfile: Providers.VerbitClient.RelaxedProfile);

                case TranscriptionProviderType.VerbitUrgentProd:
                    return MakeVerbitClient(production: true, userKey: request.ProviderUserKey, jobProfile: Providers.VerbitClient.UrgentProfile);

                // The standard test case uses the fixed TestUserKey instead of the request's key.
                case TranscriptionProviderType.VerbitStandardTest:
                    return MakeVerbitClient(production: false, userKey: Providers.VerbitClient.TestUserKey, jobProfile: Providers.VerbitClient.StandardProfile);

                // The hour-count variants pass the Critical24Hour, Standard48Hour and
                // Extended96Hour profiles respectively.
                case TranscriptionProviderType.Verbit24HoursProd:
                    return MakeVerbitClient(production: true, userKey: request.ProviderUserKey, jobProfile: Providers.VerbitClient.Critical24HourProfile);

                case TranscriptionProviderType.Verbit48HoursProd_1:
                    return MakeVerbitClient(production: true, userKey: request.ProviderUserKey, jobProfile: Providers.VerbitClient.Standard48HourProfile);

                case TranscriptionProviderType.Verbit96HoursProd:
                    return MakeVerbitClient(production: true, userKey: request.ProviderUserKey, jobProfile: Providers.VerbitClient.Extended96HourProfile);

                // Unlike the standard test case, this test case takes ProviderUserKey from the
                // request. It still gets test URLs and intervals through production false.
                case TranscriptionProviderType.VerbitASRTest:
                    return MakeVerbitClient(production: false, userKey: request.ProviderUserKey, jobProfile: Providers.VerbitClient.ASRProfile);

                // Built directly rather than through a helper, from the production sleep interval,
                // polling interval, base URL, client key and client secret constants.
                case TranscriptionProviderType.AiMediaProd:
                    return new Providers.AiMediaClient(inputContentStoreFactory, outputContentStoreFactory,
                        transcriptionClient, inputScratch, outputScratch, DefaultHttpClient,
                            InfrequentEarly,
                            Providers.AiMediaClient.ProdPollingInterval,
                            Providers.AiMediaClient.ProdBaseUrl,
                            Providers.AiMediaClient.ProdClientKey,
                            Providers.AiMediaClient.ProdClientSecret);

                // Test counterpart of the case above, with Quick and every Test constant.
                case TranscriptionProviderType.AiMediaTest:
                    return new Providers.AiMediaClient(
                            inputContentStoreFactory, outputContentStoreFactory,
                            transcriptionClient, inputScratch, outputScratch, DefaultHttpClient,
                            Quick,
                            Providers.AiMediaClient.TestPollingInterval,
                            Providers.AiMediaClient.TestBaseUrl,
                            Providers.AiMediaClient.TestClientKey,
                            Providers.AiMediaClient.TestClientSecret);

                // C# matches cases regardless of their order, so this default is taken only for
                // values no case lists, even though it sits before the Box cases. It throws
                // NotSupportedException, unlike the NotImplementedException thrown for listed
                // providers that have no client.
                default:
                    throw new NotSupportedException(
                        $"Unknown transcription provider: {request.TranscriptionProvider}");

                #region Box

                // Both Box values are recognized but throw NotImplementedException carrying the
                // enum member's name.
                case TranscriptionProviderType.Box:
                    throw new NotImplementedException(request.TranscriptionProvider.ToString());

                case TranscriptionProviderType.BoxFree:
                    throw new NotImplementedException(request.TranscriptionProvider.ToString());

                #endregion
            }

            // This local function captures the outer method's parameters, so every client built
            // through it shares the same stores, client and scratch spaces. The production flag
            // switches the sleep interval between InfrequentEarly and Quick, and the polling
            // interval and base URL between their Prod and Test constants.
            Providers.Cielo24Client MakeCielo24Client(bool production, int? turnaroundHours, Cielo24Priority priority, Cielo24FidelityLevel fidelity)
            {
                return new Providers.Cielo24Client(inputContentStoreFactory, outputContentStoreFactory,
                    transcriptionClient, inputScratch, outputScratch, DefaultHttpClient,
                        production ? InfrequentEarly : Quick,
                        production ? Providers.Cielo24Client.ProdPollingInterval : Providers.Cielo24Client.TestPollingInterval,
                        production ? Providers.Cielo24Client.ProdBaseUrl : Providers.Cielo24Client.TestBaseUrl,
                        turnaroundHours,
                        priority,
                        fidelity);
            }

            // Here production chooses only the sleep and polling intervals. The base URL, API
            // version and key come from the caller.
            Providers.RevClient MakeRevClient(bool production, string baseUrl, string apiVersion, string clientApiKey)
            {
                return new Providers.RevClient(inputContentStoreFactory, outputContentStoreFactory,
                    transcriptionClient, inputScratch, outputScratch, DefaultHttpClient,
                        production ? InfrequentEarly : Quick,
                        production ? Providers.RevClient.ProdPollingInterval : Providers.RevClient.TestPollingInterval,
                        baseUrl,
                        apiVersion,
                        clientApiKey);
            }

            // This helper takes no base URL argument. Its last argument is !production, so a test
            // variant passes true.
            Providers.ThreePlayMediaClient MakeThreePlayMediaClient(bool production, ThreePlayMediaTurnaroundTime turnaroundTime)
            {
                return new Providers.ThreePlayMediaClient(inputContentStoreFactory, outputContentStoreFactory,
                    transcriptionClient, inputScratch, outputScratch, DefaultHttpClient,
                        production ? InfrequentEarly : Quick,
                        production ? Providers.ThreePlayMediaClient.ProdPollingInterval : Providers.ThreePlayMediaClient.TestPollingInterval,
                        turnaroundTime,
                        !production);
            }

            // The last argument is null for production and TestFinishIn for test. The cast gives
            // both branches of the conditional the type int?.
            Providers.VerbitClient MakeVerbitClient(bool production, string userKey, string jobProfile)
            {
                return new Providers.VerbitClient(inputContentStoreFactory, outputContentStoreFactory,
                    transcriptionClient, inputScratch, outputScratch, DefaultHttpClient,
                        production ? InfrequentEarly : Quick,
                        production ? Providers.VerbitClient.ProdPollingInterval : Providers.VerbitClient.TestPollingInterval,
                        production ? Providers.VerbitClient.ProdBaseUrl : Providers.VerbitClient.TestBaseUrl,
                        userKey,
                        jobProfile,
                        production ? null : (int?)Providers.VerbitClient.TestFinishIn);
            }
        }

        /// <summary>
        /// Create the http client that never times out.
        /// </summary>
        private static HttpClient CreateHttpClient()
        {
            // The outermost handler is a Providers.TimeoutHandler whose inner handler is a plain
            // HttpClientHandler, which does the network sending.
            var retryHandler = new Providers.TimeoutHandler { InnerHandler = new HttpClientHandler() };
            var httpClient = new HttpClient(retryHandler);
            // InfiniteTimeSpan turns off HttpClient's own per-request timeout, which is 100
            // seconds by default. Any time limit therefore has to come from the handler chain or
            // from the caller's cancellation token.
            httpClient.Timeout = System.Threading.Timeout.InfiniteTimeSpan;
            return httpClient;
        }
    }
}

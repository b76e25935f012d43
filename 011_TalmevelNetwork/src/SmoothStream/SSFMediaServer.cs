/*
 * Keeps live Smooth Streaming broadcasts in a web content store and serves them back through WCF
 * web operations. On the ingest side, DescribeBroadcast saves a serialized manifest and
 * SendFragment saves each media chunk. Both use keys built by GetBroadcastManifestKey and
 * GetBroadcastFragmentKey. On the playback side, GetManifest and GetFragment read those same keys.
 * GetManifest rebuilds each stream's chunk list from the fragments stored at the lowest bitrate,
 * and GetFragment returns one stored fragment. Every store access opens a new store from the
 * static WebContentStoreArguments.
 */
using Talmevel.Iso.Smil;
using Talmevel.LoggerLib;
using Talmevel.Network.SmoothStream;
using Talmevel.Network.Properties;
using Talmevel.Shared;
using Talmevel.Shared.Locations;
using Talmevel.Storage;
using Talmevel.Storage.ContentStore.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

namespace Talmevel.Network.SmoothStream
{
    using Settings = Talmevel.Network.Properties.Settings;

    /// <summary>
    /// One class handles both writing and reading broadcasts, so the key layout in the static key
    /// helpers is the only contract between them.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class SSFMediaServer : IBroadcastIngest, ISSFMediaServer
    {
        /// <summary>
        /// The server's web content store, which keeps the broadcasts; the program hosting the service sets it.
        /// </summary>
        public static ContentStoreArguments WebContentStoreArguments { get; set; }

        /// <summary>
        /// Each call asks the factory for a new store, and every caller disposes it with a using
        /// block.
        /// </summary>
        private static IContentStore GetWebContentStore()
        {
            return ContentStoreFactory.Instance.GetWebContentStore(WebContentStoreArguments);
        }

        /// <summary>
        /// The manifest is stored exactly as sent. Chunk lists and URLs are filled in later by
        /// GetManifest when a client asks for it.
        /// </summary>
        public void DescribeBroadcast(string broadcastId, SmoothStreamingMedia manifest)
        {
            using (IContentStore cs = GetWebContentStore())
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // this is the manifest key
                    string manifestKey = GetBroadcastManifestKey(broadcastId);

                    SmoothStreamingMedia.Serializer.Serialize(stream, manifest);

                    // Serialize leaves the position at the end, so rewinding lets the store read
                    // the whole manifest instead of an empty tail.
                    stream.Seek(0, SeekOrigin.Begin);

                    cs.PutObject(manifestKey, stream);
                }
            }
        }

        /// <summary>
        /// A previousStartTime of -1 means there is no earlier fragment, so only the current key is
        /// written.
        /// </summary>
        public void SendFragment(string broadcastId, long bitrate, string streamType, long previousStartTime, long startTime, byte[] chunk)
        {
            using (IContentStore cs = GetWebContentStore())
            {
                using (MemoryStream stream = new MemoryStream(chunk))
                {
                    // Copy the chunk, append an 'n' to indicate that the fragment was never played, and insert a copy in blobstore under that key
                    if (previousStartTime != -1)
                    {
                        // For bitrate 300000, video and previousStartTime 20000000, the key tail
                        // is qualitylevels(300000)/fragments(video=20000000n).mp4. GetManifest
                        // skips start times ending in n, so this copy never appears in a manifest.
                        // GetFragment can still return it if a client asks for that exact start
                        // time.
                        string previousKey = GetBroadcastFragmentKey(broadcastId, bitrate.ToString(), streamType,
                                                                     string.Format("{0}n", previousStartTime.ToString()));
                        using (MemoryStream nStream = new MemoryStream(chunk))
                        {
                            cs.PutObject(previousKey, nStream);
                        }
                    }

                    // this is the blob fragment key
                    string fragmentKey = GetBroadcastFragmentKey(broadcastId, bitrate.ToString(), streamType,
                                                                 startTime.ToString());

                    // This is written after the n copy, so a failure in the first write leaves the
                    // fragment unstored.
                    cs.PutObject(fragmentKey, stream);
                }
            }
        }

        public void EndStream(string broadcastId)
        {
        }

        /// <summary>
        /// Builds a client proxy that uses binary message encoding over HTTP. The receive limit is
        /// 20971520 bytes, which is 20 × 1024 × 1024, so one fragment message can be up to 20 MiB.
        /// </summary>
        public static UniDirectionalServiceProxy<IBroadcastIngest> GetIngestService(string webServerFQDN)
        {
            BinaryMessageEncodingBindingElement binaryEncoding = new BinaryMessageEncodingBindingElement();
            HttpTransportBindingElement httpBinding = new HttpTransportBindingElement() { MaxReceivedMessageSize = 20971520L };
            CustomBinding customHttpBinding = new CustomBinding(binaryEncoding, httpBinding);
            EndpointAddress endpointAddress = new EndpointAddress(ServiceLocations.GetSSFMediaServerIngestFromHostName(webServerFQDN));

            return new UniDirectionalServiceProxy<IBroadcastIngest>(customHttpBinding, endpointAddress);

        }

        /// <summary>
        /// Runs first in both read operations, so these headers go out on error responses too.
        /// </summary>
        private void PopulateServerHeaders()
        {
            // Remove the default server header
            WebOperationContext.Current.OutgoingResponse.Headers.Remove("Server");

            // Add Talmevel-specific headers
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Pragma", "IISMS/4.0, Talmevel/4.0");
            // The default Server header is removed first, so this value replaces it instead of
            // being added next to it.
            WebOperationContext.Current.OutgoingResponse.Headers.Add("Server", "Microsoft-IIS/7.5 IISMS/4.0 Talmevel/4.0");
        }

        /// <summary>
        /// On any failure the method logs the error and sets status 500 with the error cache
        /// period. It still returns the rewound stream ret.
        /// </summary>
        public Stream GetManifest(string broadcastId)
        {
            PopulateServerHeaders();

            MemoryStream ret = new MemoryStream();

            try
            {
                // Gives the same value as GetBroadcastBaseFolder, so the folders listed here match
                // the keys that SendFragment writes.
                string broadcastFolder = FileLocations.ConditionUrlStem(Win32.PathCombine("_broadcast", broadcastId));

                using (IContentStore cs = GetWebContentStore())
                {
                    using (Stream str = cs.GetObject(GetBroadcastManifestKey(broadcastId)))
                    {
                        using (StreamReader sr = new StreamReader(str))
                        {
                            // Deserializes from the store stream str directly.
                            SmoothStreamingMedia manifest = (SmoothStreamingMedia)SmoothStreamingMedia.Serializer.Deserialize(str);

                            foreach (StreamIndex stream in manifest.StreamIndex)
                            {
                                // quick little trick to get a Uri object without resorting to a Uri constructor where the baseUri is ""
                                Uri baseUri = new Uri(string.Format("http://localhost/{0}", broadcastFolder));

                                // we need to overwrite the manifest URLs such that they reflect what the client asks for
                                stream.Url = stream.Type == "video" ? "qualitylevels({bitrate})/fragments(video={start time}).mp4" : "qualitylevels({bitrate})/fragments(audio={start time}).mp4";
                                // The template uses the same qualitylevels/fragments pattern as
                                // GetBroadcastFragmentKey. That lets stored file names be matched
                                // back into their start times.
                                UriTemplate uriTemplate = new UriTemplate(stream.Url);

                                // Only the lowest bitrate folder is listed, and its fragment times
                                // become the chunk list for every quality level in the stream. For
                                // levels 300000 and 1500000, only qualitylevels(300000) is listed.
                                var minBitrate = stream.QualityLevel.Min(ql => ql.Bitrate);
                                string minBitrateFolder = Win32.PathCombine(broadcastFolder, string.Format("qualitylevels({0})", minBitrate));

                                // this section of code looks odd because we need to listen for Microsoft SmoothStream’s very odd way of honoring bitrates in a live setting.  
                                var segments =
                                    cs.EnumerateSubFolder(minBitrateFolder, false, false)
                                    .Select(fragment => new { fragment, mockUrl = new Uri(string.Format("http://localhost/{0}/{1}", minBitrateFolder, Win32.GetFileName(fragment.ObjectKey))) })
                                    .Select(f => new { f.fragment, fileMatch = uriTemplate.Match(baseUri, f.mockUrl) })
                                    .Where(t => t.fileMatch != null && !t.fileMatch.BoundVariables["start time"].EndsWith("n"))
                                    .Select(f => new { f.fragment, fragmentTime = long.Parse(f.fileMatch.BoundVariables["start time"]) })
                                    .OrderBy(t => t.fragmentTime)
                                    .Select(t => new Chunk() { t = t.fragmentTime, tSpecified = true });

                                // Match returns null for any file of the other stream type, so a
                                // video template skips audio fragments. Start times are parsed to
                                // long before sorting, so 9000 comes before 10000, which a string
                                // sort would reverse. tSpecified makes the serializer write the t
                                // attribute.
                                stream.c = segments.ToList();
                                // Example: a finished broadcast with 120 matched fragments reports
                                // Chunks = 120, while a live one reports 0 whatever it holds.
                                if (manifest.IsLive)
                                {
                                    // count doesn't matter if a stream is (still) live, in fact the client is already errored by >= 4.2.0 masteringstudio if you send one for a live stream
                                    stream.Chunks = 0;
                                }
                                else
                                {
                                    // For a nonlive stream, count matters a lot and the chunks must be enumerated even if the client has already gotten all
                                    // most of the chunks for the latest bitrates
                                    stream.Chunks = stream.c.Count;
                                }
                            }

                            // The streams are sorted by type with the default string comparer, so
                            // audio comes before video in the output.
                            manifest.StreamIndex = manifest.StreamIndex.OrderBy(s => s.Type).ToList();

                            SmoothStreamingMedia.Serializer.Serialize(ret, manifest);
                            WebOperationContext.Current.OutgoingResponse.ContentType = "text/xml";
                            // A configured period over one hour is capped at 3600 seconds by
                            // GetCacheHeaderFromSeconds.
                            WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.CacheControl] =
                                GetCacheHeaderFromSeconds((long)Settings.Default.SmoothStreamManifestCachePeriod.TotalSeconds);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, GetType(), message: "failure duing GetManifest", severity: Severity.Error);
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
                WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.CacheControl] =
                    GetCacheHeaderFromSeconds((long)Settings.Default.SmoothStreamErrorCachePeriod.TotalSeconds);
            }

            ret.Seek(0, SeekOrigin.Begin);

            return ret;
        }

        /// <summary>
        /// On failure the method logs a warning, sets 404 with the error cache period, and returns
        /// null.
        /// </summary>
        public Stream GetFragment(string broadcastId, string bitrate, string streamType, string startTime)
        {
            PopulateServerHeaders();

            Stream ret = null;

            // need to construct the stream outside of try block so that the "using{}" finishes responding
            try
            {
                using (IContentStore cs = GetWebContentStore())
                {
                    string fragmentKey = GetBroadcastFragmentKey(broadcastId, bitrate, streamType, startTime);

                    // The returned stream is not disposed here; it is handed back to be written to
                    // the response after the store's using block ends.
                    ret = cs.GetObjectWithoutRetry(fragmentKey);
                    WebOperationContext.Current.OutgoingResponse.ContentType = "video/mp4";
                    WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.CacheControl] =
                        GetCacheHeaderFromSeconds((long)Settings.Default.SmoothStreamFragmentCachePeriod.TotalSeconds);
                }
            }
            catch (Exception e)
            {
                // Any exception, not just a missing key, becomes a 404.
                Logger.Log(e, GetType(), message: "failure duing GetFragment.  returning 404.", severity: Severity.Warning);
                WebOperationContext.Current.OutgoingResponse.StatusCode = HttpStatusCode.NotFound;
                WebOperationContext.Current.OutgoingResponse.Headers[HttpResponseHeader.CacheControl] =
                    GetCacheHeaderFromSeconds((long)Settings.Default.SmoothStreamErrorCachePeriod.TotalSeconds);
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Shared by manifest keys, fragment keys and the folder listing in GetManifest, so
        /// changing it moves all stored data for a broadcast.
        /// </summary>
        public static string GetBroadcastBaseFolder(string broadcastId)
        {
            return FileLocations.ConditionUrlStem(Win32.PathCombine("_broadcast", broadcastId));
        }

        public static string GetBroadcastManifestKey(string broadcastId)
        {
            return Win32.PathCombine(GetBroadcastBaseFolder(broadcastId), "manifest.xml");
        }

        public static string GetBroadcastFragmentKey(string broadcastId, string bitrate, string streamType, string startTime)
        {
            // For bitrate 300000, audio and start time 0, the tail is
            // qualitylevels(300000)/fragments(audio=0).mp4.
            string fragmentKeyTail = string.Format("qualitylevels({0})/fragments({1}={2}).mp4", bitrate, streamType, startTime);

            return Win32.PathCombine(GetBroadcastBaseFolder(broadcastId), fragmentKeyTail);
        }

        /// <summary>
        /// A value of 7200 gives public, max-age=3600, and 1800 gives public, max-age=1800. Zero or
        /// a negative value gives no-cache.
        /// </summary>
        private static string GetCacheHeaderFromSeconds(long cacheSeconds)
        {
            return cacheSeconds > 0
                ? string.Format("public, max-age={0}", Math.Min((long)TimeSpan.FromHours(1).TotalSeconds, cacheSeconds))
                : "no-cache";
        }
    }
}

/*
 * Collects each rendition's segments from the renderer into sets keyed by start time and hands
 * complete sets to a background thread that PUTs them to the channel. DeliverSegment runs on the
 * renderer's thread and only copies and groups segments, so slow uploads never hold up encoding.
 * The thread is created by the first Start(tunnelParameters, streamId) and ends when Dispose
 * completes the queue. Every field read by both threads is guarded by sync. Initialize should come
 * before segments arrive, because renditionCount decides when a set is complete.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Talmevel.LoggerLib;
using Talmevel.Media;
using Talmevel.Network;

namespace Talmevel.Recorder.HLSBroadcast
{
    /// <summary>
    /// Sends a device's live broadcast to the server as HLS: the MP4 renderer hands it each rendition's segments
    /// (IHLSSinkCallbackManaged); once every rendition's segment for a time has arrived the set gets the next
    /// sequence number, and each segment is put to the broadcast channel, followed by that rendition's playlist
    /// of the latest segments, under "&lt;channel&gt;/&lt;stream&gt;/&lt;rendition&gt;/". Segments that arrive while the
    /// broadcast is paused, or fail to upload, are dropped (live viewers move on).
    /// </summary>
    public class BroadcastUploader : IBroadcastSender, IHLSSinkCallbackManaged
    {
        /// <summary>
        /// How many of the latest segments each rendition's playlist lists.
        /// </summary>
        private const int PlaylistLength = 5;
        private const int NetworkStreamWriteBlockSize = 64 * 1024;

        private readonly object sync = new object();
        private readonly Dictionary<int, HLSStreamInfo> renditions = new Dictionary<int, HLSStreamInfo>();
        /// <summary>
        /// Sets still waiting for renditions, keyed by the segment start time that all renditions
        /// of one instant share.
        /// </summary>
        private readonly SortedDictionary<long, SegmentSet> pendingSets = new SortedDictionary<long, SegmentSet>();
        private readonly Dictionary<int, Queue<Segment>> playlists = new Dictionary<int, Queue<Segment>>();
        private readonly HttpPutClient putClient = new HttpPutClient(NetworkStreamWriteBlockSize);
        private BlockingCollection<SegmentSet> uploadQueue = new BlockingCollection<SegmentSet>();
        private Thread uploadThread;
        private int renditionCount = 1;
        private AuthCookieCallback.GetAuthCookie getAuthCookie = AuthCookieCallback.ReturnNullCookie;
        private TimeSpan segmentDuration = TimeSpan.FromSeconds(4);
        private string channelUrl;
        private Guid streamId;
        /// <summary>
        /// Given out when a set is created, so sequence numbers follow the order in which new start
        /// times first arrive.
        /// </summary>
        private int nextSequence;

        public bool Started { get; private set; }

        /// <summary>
        /// Sets how many renditions make a complete segment set, how uploads authenticate and how long a segment
        /// is (an upload may take up to twice that).
        /// </summary>
        public void Initialize(int renditionCount, AuthCookieCallback.GetAuthCookie getAuthCookie, TimeSpan segmentDuration)
        {
            lock (sync)
            {
                // A set always needs at least one segment; with 3 renditions, a set is queued when
                // the third segment for its start time arrives.
                this.renditionCount = Math.Max(renditionCount, 1);
                this.getAuthCookie = getAuthCookie ?? AuthCookieCallback.ReturnNullCookie;
                // A zero or negative duration keeps the previous value (4 s at first), so the
                // upload timeout stays positive.
                if (segmentDuration > TimeSpan.Zero)
                {
                    this.segmentDuration = segmentDuration;
                }
            }
        }

        public void Start(BroadcastTunnelParameters tunnelParameters, Guid streamId)
        {
            lock (sync)
            {
                string server = tunnelParameters.Server ?? string.Empty;
                string root = server.Contains("://") ? server.TrimEnd('/') : "https://" + server + (tunnelParameters.Port > 0 ? ":" + tunnelParameters.Port : string.Empty);
                this.channelUrl = root + "/" + tunnelParameters.AccessKey;
                this.streamId = streamId;
                this.Started = true;

                // Only the first Start creates the thread; a Start after Pause just refreshes the
                // URL and the flag.
                if (uploadThread == null)
                {
                    uploadThread = new Thread(UploadSegments) { IsBackground = true, Name = "HLS broadcast upload" };
                    uploadThread.Start();
                }
            }
        }

        public void Pause()
        {
            lock (sync)
            {
                // The thread keeps running: sets still queued are taken and abandoned segment by
                // segment until Start is called again.
                Started = false;
            }
        }

        public int Start(int f_iHlsStreamId, int f_iVideoBitrate, int f_iVideoWidth, int f_iVideoHeight, byte f_bH264Profile, byte f_bH264Level, int f_iAudioBitrate)
        {
            lock (sync)
            {
                renditions[f_iHlsStreamId] = new HLSStreamInfo
                {
                    VideoBitrate = f_iVideoBitrate,
                    VideoWidth = f_iVideoWidth,
                    VideoHeight = f_iVideoHeight,
                    H264Profile = f_bH264Profile,
                    H264Level = f_bH264Level,
                    AudioBitrate = f_iAudioBitrate
                };
                // A fresh window, so a rendition that starts again begins an empty playlist.
                playlists[f_iHlsStreamId] = new Queue<Segment>();
            }

            return 0;
        }

        public int DeliverSegment(int f_iHlsStreamId, long f_rtStart, long f_rtDuration, IntPtr f_pbRawSamplesBlock, int f_cbBlock)
        {
            // The native block is copied before taking the lock, which keeps the lock held only
            // for bookkeeping.
            var segment = new Segment(f_cbBlock, f_iHlsStreamId, f_rtStart, f_rtDuration);
            Marshal.Copy(f_pbRawSamplesBlock, segment.Data, 0, f_cbBlock);

            lock (sync)
            {
                SegmentSet set;
                if (!pendingSets.TryGetValue(f_rtStart, out set))
                {
                    set = new SegmentSet(nextSequence++, f_rtStart, f_rtDuration);
                    pendingSets.Add(f_rtStart, set);
                }

                set.AddAndSetSequence(segment);
                // With 2 renditions, rendition 0 at start T creates a set, say sequence 7;
                // rendition 1 at T makes Count 2, so the set leaves pendingSets and is queued.
                if (set.Count >= renditionCount)
                {
                    pendingSets.Remove(f_rtStart);
                    // Adding after CompleteAdding throws; checking under the same lock Dispose
                    // uses keeps the two from interleaving.
                    if (!uploadQueue.IsAddingCompleted)
                    {
                        uploadQueue.Add(set);
                    }
                }
            }

            return 0;
        }

        public int Stop(int f_iHlsStreamId)
        {
            lock (sync)
            {
                // Only the rendition's description goes; its playlist window and renditionCount
                // stay as they are.
                renditions.Remove(f_iHlsStreamId);
            }

            return 0;
        }

        /// <summary>
        /// Segments are sent, not written: no files are left to list.
        /// </summary>
        public List<string> FinalizeAndGenerateOutputFileList()
        {
            return new List<string>();
        }

        public void Dispose()
        {
            Thread thread;
            lock (sync)
            {
                Started = false;
                uploadQueue.CompleteAdding();
                thread = uploadThread;
            }

            // Joined outside the lock because the upload thread takes sync for each segment and
            // would otherwise never finish.
            thread?.Join();
        }

        private void UploadSegments()
        {
            foreach (SegmentSet set in uploadQueue.GetConsumingEnumerable())
            {
                // Renditions of a set go out in ascending id order.
                foreach (Segment segment in set.Values.OrderBy(s => s.HlsStreamId))
                {
                    segment.MarkStart();
                    string renditionUrl;
                    bool started;
                    lock (sync)
                    {
                        // Read per segment, so a Pause takes effect from the next segment, even in
                        // the middle of a set.
                        started = Started;
                        renditionUrl = string.Format("{0}/{1}/{2}", channelUrl, streamId, segment.HlsStreamId);
                    }

                    if (!started)
                    {
                        segment.MarkAbandoned();
                        continue;
                    }

                    try
                    {
                        // For a 4 s segment each PUT may take up to 8 s.
                        TimeSpan timeout = TimeSpan.FromTicks(segmentDuration.Ticks * 2);
                        putClient.UploadData(string.Format("{0}/{1}.ts", renditionUrl, segment.Sequence), getAuthCookie(false), segment.Data, timeout);
                        segment.MarkSuccess();
                        // The playlist goes up only after its segment succeeded, so it never names
                        // a segment whose upload failed.
                        putClient.UploadData(renditionUrl + "/index.m3u8", getAuthCookie(false), Encoding.UTF8.GetBytes(AddToPlaylist(segment)), timeout);
                    }
                    catch (Exception e)
                    {
                        // A segment already marked successful stays so when only its playlist
                        // upload fails.
                        if (!segment.IsComplete)
                        {
                            segment.MarkAbandoned();
                        }

                        Logger.Log(EventDefinition.BroadcastUploader_SegmentUploadFailed, e, segment.HlsStreamId, segment.Sequence);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the segment to its rendition's sliding window and returns the window as an HLS media playlist.
        /// </summary>
        private string AddToPlaylist(Segment segment)
        {
            lock (sync)
            {
                Queue<Segment> window;
                // A rendition that delivers without a Start call still gets a window here.
                if (!playlists.TryGetValue(segment.HlsStreamId, out window))
                {
                    window = new Queue<Segment>();
                    playlists[segment.HlsStreamId] = window;
                }

                window.Enqueue(segment);
                while (window.Count > PlaylistLength)
                {
                    window.Dequeue();
                }

                var playlist = new StringBuilder();
                playlist.Append("#EXTM3U\n#EXT-X-VERSION:3\n");
                // Rounded up from the longest listed segment: durations of 3.97 s and 4.01 s give
                // 5.
                playlist.AppendFormat("#EXT-X-TARGETDURATION:{0}\n", (int)Math.Ceiling(window.Max(s => TimeSpan.FromTicks(s.Duration).TotalSeconds)));
                // The oldest segment left in the window, so players can tell which segments
                // dropped off.
                playlist.AppendFormat("#EXT-X-MEDIA-SEQUENCE:{0}\n", window.Peek().Sequence);
                foreach (Segment entry in window)
                {
                    // Invariant culture keeps the decimal point; 40,000,000 ticks is written
                    // "4.000".
                    playlist.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "#EXTINF:{0:0.000},\n{1}.ts\n", TimeSpan.FromTicks(entry.Duration).TotalSeconds, entry.Sequence);
                }

                return playlist.ToString();
            }
        }
    }
}

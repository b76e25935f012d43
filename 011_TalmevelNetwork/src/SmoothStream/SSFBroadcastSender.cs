/*
 * Receives media track descriptions and fragments from native callers as raw pointers and parses
 * them into ISO box trees. It groups fragments per stream type and start time until every
 * described bitrate for that type has arrived, then hands each complete group to a background
 * thread. That thread posts the manifest once and then sends one bitrate at a time to an ingest
 * service proxy. DescribeTrack must run for a stream type before PostFragment can store fragments
 * of that type. The worker thread does nothing until the first PostFragment call. All state shared
 * between callers and the worker is guarded by locking timelines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Web;

using Talmevel.Iso.Smil;
using Talmevel.Iso.IsoFile;
using Talmevel.Recorder;
using Stream = System.IO.Stream;
using Talmevel.Shared;
using Talmevel.Shared.Helpers;
using Talmevel.LoggerLib;

namespace Talmevel.Network.SmoothStream
{
    /// <summary>
    /// At each bitrate, we attempt to accumulate a full segment of Media, and assume that the corresponding segments for other bitrates are ready and waiting also.
    /// BroadcastSender attempts to send these clusters in round-robin order, going up and down the bitrate ladder each time the rung goes around.
    /// </summary>
    public class SSFBroadcastSender : SafeDisposable, IBroadcastSender
    {
        #region Globals

        /// <summary>
        /// Set only after DescribeBroadcast returns, so a failed header post is retried on the next
        /// worker pass. It is read and written only on the worker thread.
        /// </summary>
        bool headerSent;
        private Thread workerThread;
        public string ServerName { get; set; }
        public Guid BroadcastId { get; set; }
        
        /// <summary>
        /// Collects every track given to DescribeTrack and is posted once by PostHeader, so tracks
        /// described after the header is sent are not posted.
        /// </summary>
        Talmevel.Iso.Smil.SmoothStreamingMedia manifest = Talmevel.Iso.Smil.SmoothStreamingMedia.GetEmptyBroadcastManifest();

        /// <summary>
        /// This is triggered once the track is described and some data has been posted.
        /// After this point, it is no longer permissible to change the StreamIndices list.
        /// </summary>
        EventWaitHandle streamSetupComplete = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// This is used to toggle the workerthread's send behavior.
        /// </summary>
        EventWaitHandle shovelingAllowed = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// This is set by the dispose method to signal termination
        /// </summary>
        EventWaitHandle threadExitRequested = new EventWaitHandle(false, EventResetMode.ManualReset);

        /// <summary>
        /// Also the lock object for all shared state. SortedDictionary orders stream types by key,
        /// and that order decides which timeline PostBestFragment picks when several qualify at the
        /// same bitrate index.
        /// </summary>
        SortedDictionary<SSF_STREAM_TYPE, StreamTimeline> timelines = new SortedDictionary<SSF_STREAM_TYPE, StreamTimeline>();
        #endregion

        #region construction, destruction
        public SSFBroadcastSender()
        {
            // The thread is not marked as background, so it keeps running until disposal signals
            // it. It first blocks until a fragment has been posted.
            workerThread = new Thread(ShovelData);
            workerThread.Start();
        }
        #endregion

        #region IBroadcastSender impl
        public bool Started
        {
            get
            {
                // Polls the manual-reset event without blocking; true from Start until Pause.
                return shovelingAllowed.WaitOne(0);
            }
        }

        public void Start(BroadcastTunnelParameters tunnelParams, Guid broadcastId)
        {
            // Server and id are adopted only when neither is set yet, so a Start after Pause
            // resumes the same broadcast even if new parameters are passed.
            if(tunnelParams != null && string.IsNullOrEmpty(ServerName) && BroadcastId == Guid.Empty)
            {
                this.ServerName = tunnelParams.Server;
                this.BroadcastId = broadcastId;
            }

            if (!string.IsNullOrEmpty(ServerName))
            {
                // With no server name known, Start leaves sending disabled.
                shovelingAllowed.Set();
            }
        }

        public void Pause()
        {
            // Besides halting the worker between sends, this makes PostFragment discard incoming
            // fragments because Started turns false.
            shovelingAllowed.Reset();
        }
        #endregion

        /// <summary>
        /// span data thru dataSize into an IsoFragment
        /// </summary>
        static unsafe IsoFragment ParseBuffer(void* data, long dataSize)
        {
            // The native buffer is copied whole into managed memory before parsing, so the parser
            // never reads the caller's pointer.
            byte[] buf = new byte[dataSize];
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(data), buf, 0, (int)dataSize);
            var chunk = IsoFragment.Parse(buf, int.MaxValue);
            return chunk;
        }

        /// <summary>
        /// returns audioparameters copied out of a TWave_Format_Ex
        /// </summary>
        private static unsafe AudioParameters ParseWaveFormatEx(void* waveformatex)
        {
            AudioParameters audioParams = null;
            // A null pointer yields null parameters, which are passed to AddTrack as they are.
            if ((IntPtr)waveformatex != IntPtr.Zero)
            {
                // The fixed WAVEFORMATEX header is 18 bytes; the first 16 are read below, and the
                // trailing extra-size field and any extension data after it are ignored.
                const int WAVE_FORMAT_EX_SENSIBLE_SIZE = 18;
                byte[] waveFormatExBytes = new byte[WAVE_FORMAT_EX_SENSIBLE_SIZE];
                Marshal.Copy(new IntPtr(waveformatex), waveFormatExBytes, 0, WAVE_FORMAT_EX_SENSIBLE_SIZE);

                using (var ms = new MemoryStream(waveFormatExBytes))
                using (var br = new BinaryReader(ms))
                {
                    audioParams = new AudioParameters();
                    audioParams.FormatTag = br.ReadUInt16();
                    audioParams.Channels = br.ReadUInt16();
                    audioParams.SamplesPerSec = br.ReadUInt32();
                    // Read only to advance the reader past the field so BlockAlign lines up.
                    br.ReadUInt32(); // AverageBytesPerSec
                    audioParams.BlockAlign = br.ReadUInt16();
                    audioParams.BitsPerSample = br.ReadUInt16();
                }
            }
            return audioParams;
        }

        /// <summary>
        /// Extract a track descriptor from the buffer and add it to the stream's track indices placeholder.
        /// </summary>
        public unsafe void DescribeTrack(int streamTypeInt, long bitrate, void* data, long dataSize, void* waveformatex)
        {
            try
            {
                var streamType = (SSF_STREAM_TYPE)streamTypeInt;
                IsoFragment parsedTrackDescriptor = ParseBuffer(data, dataSize);
                // If the buffer holds no MovieBox, moov is null and the ForEach below throws; the
                // catch logs it and the bitrate is never added to the timeline.
                MovieBox moov = (parsedTrackDescriptor.FirstOrDefault(box => box is MovieBox) as MovieBox);

                lock (timelines)
                {
                    AudioParameters audioParams = ParseWaveFormatEx(waveformatex);

                    // Every track in the descriptor is added under the same bitrate and audio
                    // parameters.
                    moov.Tracks.ForEach(track => manifest.AddTrack(bitrate, track, audioParams));

                    if (!timelines.ContainsKey(streamType))
                    {
                        timelines[streamType] = new StreamTimeline();
                    }
                    StreamTimeline timeline = timelines[streamType];
                    timeline.Bitrates.Add(bitrate);
                    // Kept ascending because PostBestFragment treats index 0 as the lowest rate.
                    timeline.Bitrates.Sort();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "failed to describe a track to the broadcast sender for: {0}/{1}", (SSF_STREAM_TYPE)streamTypeInt, bitrate);
            }
        }

        /// <summary>
        /// Extract a fragment from the buffer and add it to our pending horizion.
        /// </summary>
        public unsafe void PostFragment(int streamTypeInt, long bitrate, void* data, long dataSize, long fragmentStart, long fragmentDuration)
        {
            try
            {
                var streamType = (SSF_STREAM_TYPE)streamTypeInt;
                IsoFragment fragment = ParseBuffer(data, dataSize);

                // Fragments posted while not started are parsed and then dropped, but still reach
                // streamSetupComplete below.
                if (this.Started)
                {
                    lock (timelines)
                    {
                        // insert a record indicating the desired absolutetime and duration of this fragment. this won't precisely set the abstime, but will
                        // accurately set the duration, which is what we ultimately care about.
                        fragment.GetSingleBox<MovieFragmentBox>().GetSingleChildBox<TrackFragmentBox>().children.Add(new TrackFragmentExtendsBox
                        {
                            AbsoluteTime = fragmentStart,
                            Duration = fragmentDuration
                        });

                        StreamTimeline timeline = timelines[streamType];
                        MetaFragment fragmentBundle;
                        // Fragments of all bitrates sharing one start time gather in a single
                        // bundle; stream type and duration come from whichever arrives first.
                        if (!timeline.PendingFragments.TryGetValue(fragmentStart, out fragmentBundle))
                        {
                            fragmentBundle = new MetaFragment
                                             {
                                                 StreamType = streamType,
                                                 StartTime = fragmentStart,
                                                 Duration = fragmentDuration,
                                             };
                            timeline.PendingFragments[fragmentStart] = fragmentBundle;
                        }
                        
                        // A second arrival for the same bitrate and start replaces the first
                        // without raising Count.
                        fragmentBundle[bitrate] = fragment;

                        // Example: with bitrates {300000, 800000, 1500000}, the bundle moves to
                        // the send queue when its third distinct bitrate arrives. Bundles that
                        // never complete stay in PendingFragments; culling only touches SendQueue.
                        if (fragmentBundle.Count >= timelines[streamType].Bitrates.Count)
                        {
                            // The queue is keyed by start time, and the worker also waits on it as
                            // a wait handle.
                            timeline.SendQueue.Enqueue(fragmentBundle.StartTime, fragmentBundle);
                            timeline.PendingFragments.Remove(fragmentStart);
                        }
                    }
                }
                // Set even when not started, so the worker's first wait ends on the first post
                // that gets this far.
                streamSetupComplete.Set();

            }
            catch (Exception e)
            {
                Logger.Error(e, "failed to post a fragment to the broadcast sender for: {0}/{1}:{2}-{3}", (SSF_STREAM_TYPE)streamTypeInt, bitrate, fragmentStart, fragmentDuration);
            }
        }

        /// <summary>
        /// call the server and tell it to tear down the broadcast.  this isn't strictly necessary, but will clean up for us a little earlier than
        /// allowing the server time window to do it.
        /// </summary>
        /// <param name="broadcastId"></param>
        public void EndStream(string broadcastId)
        {
            try
            {
                // A fresh proxy is created for the call and disposed afterwards. Any failure is
                // only logged.
                using (var ingestProxy = SSFMediaServer.GetIngestService(ServerName))
                {
                    ingestProxy.Channel.EndStream(broadcastId);
                }
            }
            catch(Exception e)
            {
                Logger.Error(e, "failed to call EndStream({0}).  server will clean it up later.", broadcastId);
            }
        }

        #region writer thread and worker behavior

        private void WaitForStreamSetup()
        {
            streamSetupComplete.WaitOne();
        }

        /// <summary>
        /// This is the thread procedure.
        /// </summary>
        private void ShovelData()
        {
            // This wait does not watch threadExitRequested, so if nothing is ever posted, disposal
            // ends only through the join timeout and Abort.
            WaitForStreamSetup();
            while (true)
            {
                try
                {
                    // Exit is at index 0, and WaitAny reports the lowest signaled index, so an
                    // exit request wins even while sending is allowed.
                    EventWaitHandle[] handles = new EventWaitHandle[] {threadExitRequested, shovelingAllowed };
                    if (WaitHandle.WaitAny(handles) == 0)
                    {
                        break;
                    }
                    
                    // Rebuilt each pass so timelines described since the last pass are watched
                    // too.
                    var waitables = GetTimelineHandles();
                    waitables.Insert(0, threadExitRequested);
                    if(WaitHandle.WaitAny(waitables.ToArray()) == 0)
                    {
                        break;
                    }

                    // On failure PostHeader throws before setting headerSent, and the catch below
                    // delays the retry.
                    if(!headerSent)
                    {
                        PostHeader();
                    }

                    PostBestFragment();
                }
                catch(Exception e)
                {
                    // Failures in the header post or a send are logged, and the configured minimum
                    // sleep spaces out retries.
                    NativeLogger.Verbose("Failure during BroadcastSender main loop: {0}", e.ToString());
                    Thread.Sleep(Talmevel.Network.Properties.Settings.Default.WorkerThreadMinimumSleep);
                }
                // Runs after every pass, including failed ones, so queued bundles still age out
                // while the server is unreachable.
                CullStaleFragments();
            }
        }

        private IList<EventWaitHandle> GetTimelineHandles()
        {
            lock (timelines)
            {
                // Each SendQueue is itself an EventWaitHandle, so the queues can be passed
                // straight to WaitAny.
                var waitables = timelines.Select<KeyValuePair<SSF_STREAM_TYPE, StreamTimeline>, EventWaitHandle>(timeline => timeline.Value.SendQueue).ToList();
                return waitables;
            }
        }

        private void CullStaleFragments()
        {
            lock (timelines)
            {
                var currentTime = DateTime.UtcNow;
                foreach (StreamTimeline timeline in timelines.Values)
                {
                    // A bundle is stale once the time since its creation, not since its last
                    // partial send, exceeds BroadcastWindow. Example: a bundle created at time t
                    // is removed on the first pass after t plus the window, even if some bitrates
                    // were already sent.
                    IEnumerable<long> stale = timeline.SendQueue.GetItems().Where(item => currentTime - item.Value.ReceivedTime > Properties.Settings.Default.BroadcastWindow).Select(item => item.Key);
                    timeline.SendQueue.RemoveItems(stale);
                }
            }
        }
        private void PostHeader()
        {
            using (var ingestProxy = SSFMediaServer.GetIngestService(ServerName))
            {
                ingestProxy.Channel.DescribeBroadcast(BroadcastId.ToString(), manifest);
                this.headerSent = true;
            }
        }

        private void PostBestFragment()
        {
            StreamTimeline mostRecentTimeline = null;
            MetaFragment fragmentToSend;
            long lastStartTime;
            lock (timelines)
            {
                // Walks the bitrate index upward until some timeline's queue head holds its
                // bitrate at that index; index 0 is the lowest rate since Bitrates is kept sorted.
                // If no queue head holds any of its timeline's bitrates, the index passes every
                // list's length and nothing is sent on this pass.
                int maxBitrateCount = timelines.Values.Select(t => t.Bitrates.Count).DefaultIfEmpty(0).Max();
                for (int bitrateIndex = 0; mostRecentTimeline == null && bitrateIndex < maxBitrateCount; bitrateIndex++)
                {
                    var mostRecentIL =
                        from timeline in timelines
                        where timeline.Value.Bitrates.Count > bitrateIndex
                        select new {timeline, currentBitrate = timeline.Value.Bitrates[bitrateIndex]};

                    // A null queue head is treated as an empty queue. A timeline qualifies only
                    // when its head bundle still holds the bitrate at the current index.
                    mostRecentTimeline = mostRecentIL.Select(fragment => new
                                                                         {
                                                                             fragment,
                                                                             mostRecentFragment =
                                                                                 fragment.timeline.Value.SendQueue.Peek()
                                                                         })
                        .Where(
                            ils =>
                            ils.mostRecentFragment != null &&
                            ils.mostRecentFragment.ContainsKey(ils.fragment.currentBitrate))
                        .Select(ils => ils.fragment.timeline.Value).FirstOrDefault();
                }

                if (mostRecentTimeline == null)
                {
                    return;
                }

                // The whole bundle leaves the queue. It goes back if the send fails, or after one
                // bitrate is sent if any remain.
                fragmentToSend = mostRecentTimeline.SendQueue.Dequeue();
                // TransmissionLog is a stack, newest first. SkipWhile drops records whose start is
                // not earlier than this bundle's start, leaving the newest earlier start. Example:
                // log [4000, 4000, 2000] while sending 4000 gives 2000; an empty log gives -1.
                var lastTransmission =
                    mostRecentTimeline.TransmissionLog.SkipWhile(tr => tr.FragmentStart >= fragmentToSend.StartTime)
                        .FirstOrDefault();
                lastStartTime = lastTransmission != null ? lastTransmission.FragmentStart : -1;
            }

            TransmissionRecord sent;
            try
            {
                // The network call runs outside the lock so DescribeTrack and PostFragment are not
                // blocked during I/O.
                sent = SendSingleFragment(lastStartTime, fragmentToSend);
            }
            catch
            {
                lock (timelines)
                {
                    // Restores the bundle under its start time, then rethrows so the main loop
                    // logs and sleeps.
                    mostRecentTimeline.SendQueue.Enqueue(fragmentToSend.StartTime, fragmentToSend);
                }
                throw;
            }
            // Only the sent bitrate is removed. Since SendSingleFragment picks the smallest key, a
            // bundle {300k, 800k, 1500k} is sent over three passes in ascending order.
            fragmentToSend.Remove(sent.Bitrate);

            lock (timelines)
            {
                mostRecentTimeline.TransmissionLog.Push(sent);

                // Remaining bitrates re-enter under the same start time and compete again with
                // other timelines' queue heads.
                if (fragmentToSend.Count > 0)
                {
                    mostRecentTimeline.SendQueue.Enqueue(fragmentToSend.StartTime, fragmentToSend);
                }
            }
        }

        private TransmissionRecord SendSingleFragment(long lastStartTime, MetaFragment fragmentToSend)
        {
            // A queued bundle is never empty, because bundles enter only once complete and are
            // re-queued only when Count is above zero.
            var bitrateToSend = fragmentToSend.Keys.Min();

            var transmission = new TransmissionRecord
                               {
                                   Bitrate = bitrateToSend,
                                   FragmentStart = fragmentToSend.StartTime,
                                   FragmentDuration = fragmentToSend.Duration,
                                   BytesSent = fragmentToSend[bitrateToSend].Size,
                                   SendStart = DateTime.UtcNow
                               };

            using (var ingestProxy = SSFMediaServer.GetIngestService(ServerName))
            {
                // The Size logged here totals every bitrate still in the bundle, not just the one
                // being sent.
                NativeLogger.Verbose("BroadcastSender: SendFragment {0}/{1}:{2}, ft{3}, fd{4}, b{5}", BroadcastId, fragmentToSend.StreamType, bitrateToSend, fragmentToSend.StartTime, fragmentToSend.Duration, fragmentToSend.Size);

                // The previous start time is -1 when no earlier fragment of this timeline was
                // sent. The chunk is the chosen bitrate's fragment serialized by Write().
                ingestProxy.Channel.SendFragment(BroadcastId.ToString(), bitrateToSend, fragmentToSend.StreamType.ToString(), lastStartTime, fragmentToSend.StartTime, fragmentToSend[bitrateToSend].Write());

                // Measured only when the call returns; a thrown call produces no record.
                transmission.SendDuration = DateTime.UtcNow - transmission.SendStart;
                NativeLogger.Verbose("BroadcastSender: SendFragment {0}/{1}:{2}, took {3}", BroadcastId, fragmentToSend.StreamType, bitrateToSend, transmission.SendDuration);
            }
            return transmission;
        }
        #endregion

        protected override void CleanupDisposableObjects()
        {
            // Signals exit, waits up to the configured timeout for the loop to notice, and aborts
            // the thread if it has not ended.
            this.threadExitRequested.Set();
            if(!workerThread.Join(Properties.Settings.Default.SmoothStreamBroadcastWorkerThreadExitTimeout))
            {
                workerThread.Abort();
            }
        }

        protected override void CleanupUnmanagedResources()
        {
        }
    }

    /// <summary>
    /// Maps bitrate to parsed fragment for one stream type and start time. ReceivedTime is fixed at
    /// construction and drives stale culling.
    /// </summary>
    public class MetaFragment: Dictionary<long, IsoFragment>
    {
        public DateTime ReceivedTime = DateTime.UtcNow;

        #region Construction
        public MetaFragment()
        {
        }

        /// <summary>
        /// Leaves StartTime and Duration at zero; PostFragment uses the parameterless form and sets
        /// them itself.
        /// </summary>
        public MetaFragment(SSF_STREAM_TYPE streamType, Int64 bitrate, IsoFragment fragment)
        {
            this.StreamType = streamType;
            this.Add(bitrate, fragment);
        }
        #endregion

        public SSF_STREAM_TYPE StreamType { get; set; }
        public Int64 StartTime { get; set; }
        public Int64 Duration { get; set; }

        public Int64 Size
        {
            get
            {
                // Sums the sizes of every bitrate's fragment; an empty bundle gives 0.
                return this.Count > 0 ? Values.Sum(fragment => fragment.Size) : 0;
            }
        }

        public void Write(NetworkBinaryWriter writer)
        {
            // Writes fragments in ascending bitrate order regardless of insertion order.
            foreach (long bitrate in Keys.OrderBy(b => b))
            {
                this[bitrate].Write(writer);
            }
        }
    }

    /// <summary>
    /// XmlSerializerFormat has WCF serialize the manifest and other parameters with XmlSerializer.
    /// The sender calls all three operations through ingest proxies.
    /// </summary>
    [ServiceContract]
    [XmlSerializerFormat]
    public interface IBroadcastIngest
    {
        [OperationContract]
        void DescribeBroadcast(string broadcastId, Talmevel.Iso.Smil.SmoothStreamingMedia manifest);

        [OperationContract]
        void SendFragment(string broadcastId, long bitrate, string streamType, long previousStartTime, long startTime, byte[] chunk);

        [OperationContract]
        void EndStream(string broadcastId);
    }

    /// <summary>
    /// Per-stream-type state: Bitrates sorted ascending, PendingFragments holding incomplete
    /// bundles by start time, SendQueue holding complete or partly sent bundles, and
    /// TransmissionLog holding sends newest first.
    /// </summary>
    public class StreamTimeline
    {
        public List<Int64> Bitrates = new List<Int64>();
        public Dictionary<Int64, MetaFragment> PendingFragments = new Dictionary<Int64, MetaFragment>();
        public SignalingPriorityQueue<Int64, MetaFragment> SendQueue = new SignalingPriorityQueue<long, MetaFragment>();
        public Stack<TransmissionRecord> TransmissionLog = new Stack<TransmissionRecord>();
    }

    /// <summary>
    /// One record is produced for each bitrate of each bundle successfully sent.
    /// </summary>
    public class TransmissionRecord
    {
        public DateTime SendStart { get; set; }
        public TimeSpan SendDuration { get; set; }
        public Int64 Bitrate { get; set; }
        public Int64 FragmentStart { get; set; }
        public Int64 FragmentDuration { get; set; }
        public Int64 BytesSent { get; set; }
    }

    /// <summary>
    /// Read-only HTTP contract. The manifest and fragments are addressed by broadcast id, and
    /// fragments also by bitrate, stream type and start time, all bound from the URI.
    /// </summary>
    [ServiceContract]
    public interface ISSFMediaServer
    {
        [OperationContract]
        [WebGet(UriTemplate = "{broadcastId}/manifest", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetManifest(string broadcastId);

        [OperationContract]
        [WebGet(UriTemplate = "{broadcastId}/qualitylevels({bitrate})/fragments({streamtype}={starttime}).mp4")]
        Stream GetFragment(string broadcastId, string bitrate, string streamType, string startTime);
    }

}

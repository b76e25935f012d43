using Talmevel.Common;
using Talmevel.Data.Public;
using Talmevel.Data.Public.Models.RemoteRecorderAPI;
using Talmevel.Log.Application;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;
using Talmevel.Media;
using Talmevel.Media.Common.Encoding;
using Talmevel.Network;
using Talmevel.Recorder.HLSBroadcast;
using Talmevel.Server.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Subclasses supply the real work by overriding PerformDeviceOperation and the virtual
    /// properties, and they set m_device before any method here that starts, stops or tracks
    /// samples on it.
    /// </summary>
    public abstract class Recordable : INotifyPropertyChanged
    {
        /// <summary>
        /// Passed as the last constructor argument of every ScreenCaptureDeviceDescription that
        /// ListScreenCaptureDevices builds, so all screens get this same value.
        /// </summary>
        public static string ScreenCaptureDeviceID = "@screenCapture";

        /// <summary>
        /// Holds one requested operation together with a completion signal.
        /// SetNextDeviceOperationInternal reads IsCompleted on the current instance to decide
        /// whether the worker is idle, and PerformSynchronousDeviceOperation blocks on
        /// AsyncWaitHandle until OnOperationComplete calls SetCompleted.
        /// </summary>
        private class DeviceOperationResult
        {
            /// <summary>
            /// A manual-reset event stays signalled once set, so a caller that starts waiting after
            /// the operation has already finished returns at once instead of blocking.
            /// </summary>
            private ManualResetEvent m_asyncWaitHandle = new ManualResetEvent(false);

            public DeviceOperationResult(DeviceOperation op, DeviceOperationArgs args, bool isAsync)
            {
                Operation = op;
                Args = args;
                IsAsync = isAsync;
                IsCompleted = false;
            }

            public DeviceOperation Operation { get; private set; }
            public DeviceOperationArgs Args { get; private set; }
            public bool IsAsync { get; private set; }
            public bool IsCompleted { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return m_asyncWaitHandle; } }

            /// <summary>
            /// IsCompleted is set before the event is signalled, so a waiter that wakes up always
            /// sees the operation as completed.
            /// </summary>
            public void SetCompleted()
            {
                IsCompleted = true;
                m_asyncWaitHandle.Set();
            }
        }

        /// <summary>
        /// The mutex may be null, and then no cross-device locking is done. Any Recordable
        /// instances built with the same mutex run their actual device work one at a time.
        /// Thumbnail callback processing is turned on only when the device has no UI thread.
        /// </summary>
        public Recordable(RecordableDeviceDescription desc, bool hasUIThread, Mutex deviceOperationMutex, bool supportThumbnails)
        {
            Info = desc;
            m_bHasUIThread = hasUIThread;
            processThumbnailCallback = !hasUIThread;
            m_deviceOperationMutex = deviceOperationMutex;

            // Every operation runs through this delegate's BeginInvoke, so
            // PerformDeviceOperationBase always executes on a thread-pool thread, even for
            // synchronous requests.
            m_deviceOperation = PerformDeviceOperationBase;

            // Reading a quality setting throws when its stored value cannot be loaded. The catch
            // replaces it with the defaults of a new ServerPreset and saves them, so later reads
            // in SetupMP4Sinks and SetupRecordingSinks succeed. Primary and secondary settings are
            // checked separately, so only a broken one is replaced.
            try
            {
                _ = Recorder.Properties.Common.Default.PrimaryQualitySettings;
            }
            catch
            {
                Recorder.Properties.Common.Default.PrimaryQualitySettings = new ServerPreset().PrimarySettings;
                Recorder.Properties.Common.Default.Save();
            }

            try
            {
                _ = Recorder.Properties.Common.Default.SecondaryQualitySettings;
            }
            catch
            {
                Recorder.Properties.Common.Default.SecondaryQualitySettings = new ServerPreset().SecondarySettings;
                Recorder.Properties.Common.Default.Save();
            }

            // Seeds the current-operation slot with a completed placeholder. Without it, the first
            // request would find a result that is not completed, be queued, and never start,
            // because only OnOperationComplete drains the queue.
            m_deviceOperationResult = new DeviceOperationResult(DeviceOperation.None, null, false);
            this.m_deviceOperationResult.SetCompleted();
            // Starting in Stopped means a StopRecording that arrives before any start is ignored
            // by SetTransitionState, because the device is already in the target state.
            DeviceState = Talmevel.Recorder.DeviceState.Stopped;

            // The buffer size is ten slots per second of the thumbnail interval. For example, a
            // 5-second interval gives 50 bytes per channel, so a stereo result is 100 bytes.
            // Without thumbnail support histogramData stays null.
            if (supportThumbnails)
            {
                var histogramSize = Talmevel.Recorder.Properties.Common.Default.AudioThumbnailIntervalSecs * 10;
                AudioHistogramModeType = RemoteRecorderAudioHistogramType.DuplicateMono;
                histogramData = new Recordable.HistogramData(histogramSize);
            }

            // Holds one baseline per SampleTrackerType. CheckDeviceSampleTrackersForFailure casts
            // each index from 0 to SampleTrackerTypeCount minus one to that enum, so the array
            // length and the loop bound must match.
            lastMediaSampleCounts = new long[SampleTrackerTypeCount];

            for (int i = 0; i < lastMediaSampleCounts.Length; ++i)
            {
                lastMediaSampleCounts[i] = 0;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When a subclass returns true, StartRecording creates an event stream on the recording
        /// and saves the recording on every event.
        /// </summary>
        public virtual bool RecordsEvents
        {
            get { return false; }
        }

        /// <summary>
        /// When a subclass returns true, StartRecording passes ActiveStream in the operation args,
        /// which is what lets the broadcast sender and the MP4 sinks see the stream.
        /// </summary>
        public virtual bool RecordsStream
        {
            get { return false; }
        }

        public virtual bool IsWolfVisionDevice
        {
            get { return false; }
        }

        /// <summary>
        /// Exceptions thrown by subscribers are logged and swallowed. State setters run on the
        /// operation worker thread, so a failing handler cannot abort a device operation or leave
        /// its state half-updated.
        /// </summary>
        protected void FirePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                try
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
                catch (Exception exception)
                {
                    Talmevel.LoggerLib.Logger.LogSafe(EventDefinition.RecorderShared_Recordable_FirePropertyChanged_UnhandledException, propertyName, exception);
                }
            }
        }

        public virtual RecordableDeviceDescription Info { get; set; }

        public virtual FrameworkElement Preview { get; set; }

        public virtual string Label { get; set; }

        public virtual object Icon { get; set; }

        public virtual Exception LastError { get; set; }

        public virtual Stream ActiveStream { get; set; }

        public virtual string ProfileDir { get; set; }

        public virtual AudioHistogramType AvailableHistogramType { get; set; }

        public virtual AudioHistogramType ProvidedHistogramType { get; set; }

        /// <summary>
        /// The event fires only on a real change. CleanupDevice clears this flag when it disposes
        /// the device.
        /// </summary>
        public bool CanShowDeviceSettings
        {
            get { return this.canShowDeviceSettings; }
            protected set
            {
                if (canShowDeviceSettings != value)
                {
                    canShowDeviceSettings = value;
                    FirePropertyChanged("CanShowDeviceSettings");
                }
            }
        }

        /// <summary>
        /// During operations this setter runs on the worker thread, so PropertyChanged handlers for
        /// DeviceState are raised there and not on the UI thread. Writing the same value again
        /// raises nothing.
        /// </summary>
        public DeviceState DeviceState
        {
            get { return this.deviceState; }
            set
            {
                if (deviceState != value)
                {
                    deviceState = value;
                    FirePropertyChanged("DeviceState");
                }
            }
        }

        /// <summary>
        /// The callback method to run when a device operation is complete.
        /// </summary>
        public DeviceOperationCompleteDelegate OnDeviceOperationComplete { get; set; }

        /// <summary>
        /// The callback method to run when a device notification is received.
        /// </summary>
        public DeviceNotificationDelegate OnDeviceNotification { get; set; }

        /// <summary>
        /// The default does nothing. Subclasses that can show a settings dialog override it and
        /// normally also set CanShowDeviceSettings.
        /// </summary>
        public virtual void ShowDeviceProperties(IntPtr rootHwnd)
        {
        }

        /// <summary>
        /// The default reports success without doing anything. Returning false or throwing makes
        /// SetPostOperationDeviceState put the device in Error. Subclasses are called under the
        /// shared device mutex when one was supplied.
        /// </summary>
        protected virtual bool PerformDeviceOperation(DeviceOperation op, DeviceOperationArgs args)
        {
            return true;
        }

        /// <summary>
        /// Synchronously performs the operation
        /// </summary>
        public void PerformSynchronousDeviceOperation(DeviceOperation op, DeviceOperationArgs args)
        {
            // The operation still runs on the worker thread and may first wait behind queued
            // operations. This call returns only after OnOperationComplete has signalled it, so
            // the caller blocks for the whole queue ahead of it as well.
            Logger.Log(EventDefinition.RecorderShared_Recordable_PerformSynchronousDeviceOperation, op, this.Info.Name); 
            this.SetNextDeviceOperationInternal(op, args, false).AsyncWaitHandle.WaitOne();
            Logger.Log(EventDefinition.RecorderShared_Recordable_FinishPerformSynchronousDeviceOperation, op, this.Info.Name);
        }
        /// <summary>
        /// Returns at once. The outcome is reported only through OnDeviceOperationComplete and
        /// DeviceState.
        /// </summary>
        public void SetNextAsyncDeviceOperation(DeviceOperation op, DeviceOperationArgs args)
        {
            this.SetNextDeviceOperationInternal(op, args, true);
        }

        //Determine if there are any queued device operations or current device operations
        public bool IsOperationPending()
        {
            // Checks the queue and the current result under the same lock that
            // SetNextDeviceOperationInternal and OnOperationComplete use, so it never sees a
            // moment where an operation has left the queue but not yet become current.
            lock (m_lstQueuedOperations)
            {
                bool queueOperationsPending = m_lstQueuedOperations.Any() || !this.m_deviceOperationResult.IsCompleted;
                Logger.Log(EventDefinition.RecorderShared_Recordable_IsOperationPending, queueOperationsPending, this.Info.Name, this.m_lstQueuedOperations.Count, this.m_deviceOperationResult.IsCompleted);
                return queueOperationsPending;
            }
        }

        /// <summary>
        /// Starts the operation at once when the worker is idle, otherwise appends it to the FIFO
        /// queue. At most one operation runs at a time, because a new one starts only when the
        /// current one is completed, and OnOperationComplete starts the next. The returned result
        /// is the handle a synchronous caller waits on.
        /// </summary>
        private DeviceOperationResult SetNextDeviceOperationInternal(DeviceOperation op, DeviceOperationArgs args, bool isAsync)
        {
            DeviceOperationResult ret = null;

            lock ( m_lstQueuedOperations )
            { 
                ret = new DeviceOperationResult( op, args, isAsync);
                // Testing IsCompleted and replacing the current result happen together under the
                // lock, so two callers cannot both see an idle worker and start two operations at
                // once.
                if (this.m_deviceOperationResult.IsCompleted)
                {
                    Logger.Log(EventDefinition.RecorderShared_Recordable_SetNextDeviceOperationInternal, args.ID, op.ToString(), Info.Name);
                    this.m_deviceOperationResult = ret;
                    this.m_deviceOperation.BeginInvoke(op, args, OnOperationComplete, null);
                }
                else
                {
                    this.m_lstQueuedOperations.Enqueue(ret);
                    Logger.Log(EventDefinition.RecorderShared_Recordable_SetNextDeviceOperationInternalQueued, args.ID, op.ToString(), Info.Name);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true, meaning ignore the operation, when the device is already in the target
        /// state. Otherwise it enters the transitional state and returns false. For example, a
        /// StartRecording while Started is ignored, while one issued in Error or Stopped moves to
        /// Starting and runs.
        /// </summary>
        private bool SetTransitionState(DeviceState transitionState, DeviceState targetState)
        {
            bool bIgnoreOp = true;

            // We should only be doing a DeviceStartRecording if we were in the Stopped transition state
            // On a failed start, we'll transition to Error.  If we're in Error state, try doing another op
            if (this.DeviceState != targetState)
            {
                bIgnoreOp = false;
                this.DeviceState = transitionState;
            }
            return bIgnoreOp;
        }

        /// <summary>
        /// Only StartPreview, StartRecording and StopRecording can be ignored or change the state
        /// before running. Every other operation, such as StartBroadcast, PauseBroadcast or None,
        /// always runs and leaves the state as it was.
        /// </summary>
        private bool SetPreOperationDeviceState(DeviceOperation op)
        {
            bool bIgnoreOp = false;

            switch (op)
            {
                case DeviceOperation.StartPreview:
                    bIgnoreOp = SetTransitionState(DeviceState.StartingPreview, DeviceState.PreviewStarted);
                    break;
                case DeviceOperation.StartRecording:
                    bIgnoreOp = this.SetTransitionState(DeviceState.Starting, DeviceState.Started);
                    break;

                case DeviceOperation.StopRecording:
                    bIgnoreOp = SetTransitionState(DeviceState.Stopping, DeviceState.Stopped);
                    break;
            }
            return bIgnoreOp;
        }

        /// <summary>
        /// On success only the three state-changing operations set a final state, and the others
        /// keep the current one. On failure every operation, broadcast ones included, moves the
        /// device to Error, and OnOperationComplete reads that state to report success or failure.
        /// </summary>
        private void SetPostOperationDeviceState(DeviceOperation op, DeviceOperationArgs args, bool isOperationSuccess)
        {
            if (isOperationSuccess)
            {
                switch (op)
                {
                    case DeviceOperation.StartPreview:
                        this.DeviceState = DeviceState.PreviewStarted;
                        break;

                    case DeviceOperation.StartRecording:
                        this.DeviceState = DeviceState.Started;
                        break;

                    case DeviceOperation.StopRecording:
                        this.DeviceState = DeviceState.Stopped;
                        break;
                }
                Logger.Log(EventDefinition.RecorderShared_Recordable_SetPostOperationDeviceState, op, this.Info.Name, this.DeviceState, args.ID);
            }
            else
            {
                // Something went wrong - likely we started because we were in the Error state of the device
                // Transition to the Error state
                Logger.Log(EventDefinition.RecorderShared_SetPostOperationDeviceState_Failure, op, this.Info.Name, args.ID);
                this.DeviceState = DeviceState.Error;
            }
        }

        /// <summary>
        /// Clears LastError and then runs the subclass work. StartBroadcast and PauseBroadcast skip
        /// the subclass and only act on the broadcast sender. The sender step runs whatever the
        /// subclass returned. Any exception from either step is logged, kept in LastError and
        /// reported as failure.
        /// </summary>
        private bool PerformActualDeviceOperation(DeviceOperation op, DeviceOperationArgs args)
        {
            this.LastError = null;
            bool succeeded = false;

            try
            {
                if (op == DeviceOperation.StartBroadcast || op == DeviceOperation.PauseBroadcast)
                {
                    succeeded = true;
                }
                else
                {
                    succeeded = PerformDeviceOperation(op, args);
                }

                if (broadcastSender != null)
                {
                    switch (op)
                    {
                        case DeviceOperation.StartPreview:
                        case DeviceOperation.StartRecording:
                        case DeviceOperation.StartBroadcast:
                            // The sender starts only when the args carry a stream. The public
                            // StartPreview never sets Stream, so previews started through it skip
                            // this call.
                            if (args.Stream != null)
                            {
                                broadcastSender.Start(args.Stream.TunnelParams, this.StreamId);
                            }
                            break;
                        case DeviceOperation.PauseBroadcast:
                            broadcastSender.Pause();
                            break;
                        // Disposing the sender and setting the field to null makes the next
                        // recording get a fresh sender from GuaranteeBroadcastSender. It also
                        // makes NeedsBroadcastParameters false.
                        case DeviceOperation.StopRecording:
                            {
                                broadcastSender.Dispose();
                                broadcastSender = null;
                                break;
                            }

                        case DeviceOperation.None:
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                succeeded = false;
                Logger.LogSafe(EventDefinition.RecorderShared_Recordable_PerformActualDeviceOperationError, ex);

                this.LastError = ex;
            }
            return succeeded;
        }

        /// <summary>
        /// This is the worker-thread body for every operation. It records the stream ID, sets the
        /// pre-operation state, runs the real work unless the operation is ignored, and sets the
        /// post-operation state. It ends after StopRecording by clearing StreamId.
        /// </summary>
        private void PerformDeviceOperationBase(DeviceOperation op, DeviceOperationArgs args)
        {
            Logger.Log(EventDefinition.RecorderShared_Recordable_PerformDeviceOperationBase, op, this.Info.Name, this.DeviceState, args.ID);
            // StreamId is taken only while empty, so the first stream seen keeps its PublicID
            // until StopRecording clears it below. Later operations with other streams do not
            // replace it.
            if (args != null && args.Stream != null && this.StreamId == Guid.Empty)
            {
                this.StreamId = args.Stream.PublicID;
            }
            bool bIgnoreOp = this.SetPreOperationDeviceState( op );
            bool operationSuccess = true;

            // Don't check here for op == DeviceOperation.StopRecording because we always need to perform
            // just the transition from Stopping to Stopped, even if we've already run this in the past
            // If we are already in the requested state, don't do anything
            if (bIgnoreOp)
            {
                Logger.Log(EventDefinition.RecorderShared_Recordable_PerformDeviceOperationBaseIgnoringDevice, op, this.Info.Name, args.ID);
            }
            else
            {
                // A Mutex belongs to the thread that acquired it. WaitOne and ReleaseMutex both
                // run here on the same worker thread, which the release requires.
                if (m_deviceOperationMutex != null)
                {
                    this.m_deviceOperationMutex.WaitOne();
                }

                operationSuccess = PerformActualDeviceOperation(op, args);

                if (m_deviceOperationMutex != null)
                {
                    this.m_deviceOperationMutex.ReleaseMutex();
                }
            }

            // An ignored operation keeps operationSuccess true. It therefore sets its target state
            // again, which is the current state, so no change event fires.
            SetPostOperationDeviceState(op, args, operationSuccess);

            if (op == DeviceOperation.StopRecording)
            {
                this.StreamId = Guid.Empty;
            }
        }

        /// <summary>
        /// The default has no image and returns null.
        /// </summary>
        public virtual byte[] GetImageData()
        {
            return null;
        }

        /// <summary>
        /// Returns a fresh copy of the latest completed thumbnail, so the caller owns the array
        /// while the callback keeps writing. It returns null when thumbnails are unsupported in the
        /// shown paths, when no thumbnail has been published yet (timestamp MinValue), or when the
        /// last one is too old.
        /// </summary>
        public virtual byte[] GetHistogramData()
        {
            byte[] histogramData = null;

            lock (this)
            {
                // The timestamp indicates whether the buffers are still valid.  Each call to ProcessThumbnailCallback updates the timestamp
                var currTimestamp = DateTime.Now;
                // The validity window is the thumbnail interval times
                // c_histThumbnailValidMultiple. For example, with a 5-second interval a thumbnail
                // older than 30 seconds is treated as stale and null is returned.
                var thumbTimeout = new TimeSpan(0, 0, Recorder.Properties.Common.Default.AudioThumbnailIntervalSecs * c_histThumbnailValidMultiple);
                bool thumbnailValid = this.histogramData.ThumbnailTimestamp != DateTime.MinValue && (currTimestamp - this.histogramData.ThumbnailTimestamp) < thumbTimeout;

                if (this.histogramData.Channel1ThumbnailBuffer != null && thumbnailValid)
                {
                    // Provide the thumbnail data based on the client (primary) and server (secondary) requirements
                    /*
                        SECONDARY (SERVER)                PRIMARY (CLIENT)                        EXPECTED DATA
                        -------------------------------   -------------------------------   ---------------------------
                        Mono              (in session)    Mono              (selected)      Mono
                                                          Duplicate Mono    (selected)      Mono
                        Stereo            (in session)    Mono              (selected)      Stereo
                                                          Duplicate Mono    (selected)      Mono
                                                          Stereo            (selected)      Stereo
                        Duplicate Mono    (in session)    Mono              (selected)      Stereo
                                                          Duplicate Mono    (selected)      Mono
                                                          Stereo            (selected)      Stereo
                    */
                    if (this.AudioHistogramModeType == RemoteRecorderAudioHistogramType.Mono)
                    {
                        // Mono mode always returns channel 1 only, sized to one channel.
                        histogramData = new byte[this.histogramData.MonoBufferSize];
                        Array.Copy(this.histogramData.Channel1ThumbnailBuffer, histogramData, this.histogramData.Channel1ThumbnailBuffer.Length);
                        this.ProvidedHistogramType = AudioHistogramType.Mono;
                    }
                    else if (this.AudioHistogramModeType == RemoteRecorderAudioHistogramType.Stereo)
                    {
                        // Stereo mode always returns a two-channel buffer. With a 50-slot
                        // configuration that is 100 bytes: channel 1 then channel 2 when the
                        // device reports stereo, or channel 1 written twice when it does not.
                        histogramData = new byte[this.histogramData.StereoBufferSize];

                        // The histogram data is stereo - copy over both buffers
                        if (AvailableHistogramType == AudioHistogramType.Stereo)
                        {
                            Array.Copy(this.histogramData.Channel1ThumbnailBuffer, histogramData, this.histogramData.Channel1ThumbnailBuffer.Length); // Channel 1
                            Array.Copy(this.histogramData.Channel2ThumbnailBuffer, 0, histogramData, this.histogramData.Channel1ThumbnailBuffer.Length, this.histogramData.Channel2ThumbnailBuffer.Length); // Channel 2
                        }
                        // The histogram data is mono - copy the channel 1 buffer twice (once for each stereo channel)
                        else
                        {
                            byte[] stereoChannelBuffer = this.histogramData.GetDuplicateChannel1ThumbnailBuffer();
                            Array.Copy(stereoChannelBuffer, histogramData, stereoChannelBuffer.Length);
                        }
                        this.ProvidedHistogramType = AudioHistogramType.Stereo;
                    }
                    else if (this.AudioHistogramModeType == RemoteRecorderAudioHistogramType.DuplicateMono)
                    {
                        // In some Windows versions there is channel 2 data that is the same as channel 1 data, so look for actual channel 2 data here
                        if (!this.histogramData.IsAudioChannel2DataValid)
                        {
                            // Channel 2 counts as real only if it has a nonzero byte and differs
                            // from channel 1 at some position. The check runs only while the flag
                            // is false. ResetBuffers leaves the flag untouched, so once it is true
                            // it stays true.
                            this.histogramData.IsAudioChannel2DataValid = this.histogramData.Channel2ThumbnailBuffer != null && this.histogramData.Channel2ThumbnailBuffer.Any( s => s > 0 );
                            if (this.histogramData.IsAudioChannel2DataValid)
                            {
                                this.histogramData.IsAudioChannel2DataValid = false;

                                int idx = 0;
                                // Both thumbnail buffers are created with the same length in the
                                // constructor and in ResetBuffers, so indexing channel 1 with
                                // channel 2's position stays in range.
                                foreach (byte sample2 in this.histogramData.Channel2ThumbnailBuffer)
                                {
                                    if (sample2 != this.histogramData.Channel1ThumbnailBuffer[idx])
                                    {
                                        this.histogramData.IsAudioChannel2DataValid = true;
                                        break;
                                    }
                                    ++idx;
                                }
                            }
                        }

                        // Duplicate-mono mode returns stereo only when the device reports stereo
                        // and channel 2 holds distinct data. Otherwise it falls back to the
                        // channel 1 mono buffer.
                        if (AvailableHistogramType == AudioHistogramType.Stereo && this.histogramData.IsAudioChannel2DataValid)
                        {
                            histogramData = new byte[this.histogramData.StereoBufferSize];
                            Array.Copy(this.histogramData.Channel1ThumbnailBuffer, histogramData, this.histogramData.Channel1ThumbnailBuffer.Length); // Channel 1
                            Array.Copy(this.histogramData.Channel2ThumbnailBuffer, 0, histogramData, this.histogramData.Channel1ThumbnailBuffer.Length, this.histogramData.Channel2ThumbnailBuffer.Length); // Channel 2
                            this.ProvidedHistogramType = AudioHistogramType.Stereo;
                        }
                        else
                        {
                            histogramData = new byte[this.histogramData.MonoBufferSize];
                            Array.Copy(this.histogramData.Channel1ThumbnailBuffer, histogramData, this.histogramData.Channel1ThumbnailBuffer.Length);
                            this.ProvidedHistogramType = AudioHistogramType.Mono;
                        }
                    }
                    else
                    {
                        // Any other mode value is reported through ChkExpect.Fail, and no buffer
                        // is built on this path.
                        ChkExpect.Fail("Unsupported AudioHistogramModeType {0}", this.AudioHistogramModeType);
                    }
                }
            }

            return histogramData;
        }

        /// <summary>
        /// The buffers are reset only when switching into Stereo from another mode. The reset also
        /// clears the timestamp, so GetHistogramData returns null until the callback fills a full
        /// new interval.
        /// </summary>
        public virtual void SetHistogramModeType(RemoteRecorderAudioHistogramType histogramModeType)
        {
            lock (this)
            {
                if (this.AudioHistogramModeType != RemoteRecorderAudioHistogramType.Stereo && histogramModeType == RemoteRecorderAudioHistogramType.Stereo)
                {
                    // Stereo mode requires more buffer data than Mono so reset the buffers when transitioning from one to the other
                    this.histogramData.ResetBuffers();
                }
                this.AudioHistogramModeType = histogramModeType;
            }
        }

        /// <summary>
        /// Adds one level sample to the current slot of the channel's callback buffer, capped at
        /// 255. For example, a slot holding 200 plus a sample of 100 stores 255. Microphone and
        /// system audio advance separate indices into the same buffer, so a slot can hold the sum
        /// of one sample from each. When either index reaches the buffer length, the whole buffer
        /// is copied to the thumbnail buffer, cleared, both indices restart at 0 and the timestamp
        /// is updated. With 50 slots, the 51st call publishes the thumbnail. A channel value other
        /// than 1 is treated as channel 2.
        /// </summary>
        protected void ProcessThumbnailCallback(byte sample, bool systemAudio, int audioChannel)
        {
            lock (this)
            {
                if (audioChannel == 1)
                {
                    if (this.histogramData.Channel1CallbackBuffer != null && this.histogramData.Channel1ThumbnailBuffer != null)
                    {
                        var callbackIndex = systemAudio ? this.histogramData.Channel1SystemAudioCallbackIndex : this.histogramData.Channel1CallbackIndex;
                        if (callbackIndex == this.histogramData.Channel1CallbackBuffer.Length)
                        {
                            Array.Copy(this.histogramData.Channel1CallbackBuffer, this.histogramData.Channel1ThumbnailBuffer, this.histogramData.Channel1CallbackBuffer.Length);
                            Array.Clear(this.histogramData.Channel1CallbackBuffer, 0, this.histogramData.Channel1CallbackBuffer.Length);
                            this.histogramData.Channel1CallbackIndex = 0;
                            this.histogramData.Channel1SystemAudioCallbackIndex = 0;
                            this.histogramData.ThumbnailTimestamp = DateTime.Now;
                            callbackIndex = 0;
                        }
                        int curCallbackValue = this.histogramData.Channel1CallbackBuffer[callbackIndex] + sample;
                        this.histogramData.Channel1CallbackBuffer[callbackIndex] = (byte)Math.Min(curCallbackValue, 255);
                        
                        if (systemAudio)
                        {
                            this.histogramData.Channel1SystemAudioCallbackIndex++;
                        }
                        else
                        {
                            this.histogramData.Channel1CallbackIndex++;
                        }
                    }
                }
                else if (this.histogramData.Channel2CallbackBuffer != null && this.histogramData.Channel2ThumbnailBuffer != null)
                {
                    var callbackIndex = systemAudio ? this.histogramData.Channel2SystemAudioCallbackIndex : this.histogramData.Channel2CallbackIndex;
                    if (callbackIndex == this.histogramData.Channel2CallbackBuffer.Length)
                    {
                        Array.Copy(this.histogramData.Channel2CallbackBuffer, this.histogramData.Channel2ThumbnailBuffer, this.histogramData.Channel2CallbackBuffer.Length);
                        Array.Clear(this.histogramData.Channel2CallbackBuffer, 0, this.histogramData.Channel2CallbackBuffer.Length);
                        this.histogramData.Channel2CallbackIndex = 0;
                        this.histogramData.Channel2SystemAudioCallbackIndex = 0;
                        this.histogramData.ThumbnailTimestamp = DateTime.Now;
                        callbackIndex = 0;
                    }
                    int curCallbackValue = this.histogramData.Channel2CallbackBuffer[callbackIndex] + sample;
                    this.histogramData.Channel2CallbackBuffer[callbackIndex] = (byte)Math.Min(curCallbackValue, 255);

                    if (systemAudio)
                    {
                        this.histogramData.Channel2SystemAudioCallbackIndex++;
                    }
                    else
                    {
                        this.histogramData.Channel2CallbackIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// The default does nothing. Subclasses with a visible preview override it.
        /// </summary>
        public virtual void Repaint()
        {
        }

        /// <summary>
        /// Primary sinks pass a target rate of 0.0, which SetupMP4Sinks hands to the renderer as
        /// null, meaning no target rate. Secondary sinks use the secondary framerate setting,
        /// except for image-type devices, which also get 0 and so null.
        /// </summary>
        protected virtual void SetupRecordingSinks(DeviceOperationArgs args)
        {
            if (args.IsPrimary)
            {
                this.SetupMP4Sinks(args, 0.0);
            }
            else
            {
                double targetFPSForRate = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.Framerate;

                if (args.Stream.Device.MediaType == DeviceMediaType.Image)
                {
                    targetFPSForRate = 0;
                }

                this.SetupMP4Sinks(args, targetFPSForRate);
            }
        }

        /// <summary>
        /// Chooses sink flags and a relay port from the stream. A null or remote-recording stream
        /// gets file and network sinks but ignores network sink failures. A broadcast stream gets
        /// both sinks without that tolerance. Any other stream gets a file sink only, with port 0.
        /// The first two branches ensure a WMS broadcast sender exists, replacing a sender of any
        /// other type.
        /// </summary>
        protected void SetupWMVSinkData(Stream stream, out int port, out CreateSinkFlags createSinkFlags)
        {
            if (stream == null || stream.IsRemoteRecording)
            {
                createSinkFlags = CreateSinkFlags.CreateFileSink | CreateSinkFlags.CreateNetworkSink | CreateSinkFlags.IgnoreNetworkCreationSinkFailures;
                WMSBroadcastSender wmsSender = this.GuaranteeBroadcastSender<WMSBroadcastSender>();
                port = wmsSender.RelayPort;
            }
            else if (stream.IsBroadcast)
            {
                createSinkFlags = (CreateSinkFlags.CreateFileSink | CreateSinkFlags.CreateNetworkSink);
                WMSBroadcastSender wmsSender = this.GuaranteeBroadcastSender<WMSBroadcastSender>();
                port = wmsSender.RelayPort;
            }
            else
            {
                createSinkFlags = CreateSinkFlags.CreateFileSink;
                port = 0;
            }
        }

        /// <summary>
        /// Set up the H264 sink
        /// </summary>
        /// <param name="args">parameters for the operation</param>
        private void SetupMP4Sinks(DeviceOperationArgs args, double dTargetFPS)
        {
            List<EncodeQualityLevel> audioQualityLevels = new List<EncodeQualityLevel>();
            List<VideoQualityLevel> videoQualityLevels = new List<VideoQualityLevel>();
            // No need to initialize these, they are overwritten if used.
            List<int> mbrbps = null;
            List<int> mbrpx = null;
            // Audio is turned off only when the stream's device is an image device. A missing
            // stream or device leaves audio on.
            bool enableAudio = args == null || args.Stream?.Device?.MediaType != DeviceMediaType.Image;
            bool isExperimentalBroadcast = args.Stream.IsBroadcast && Talmevel.Recorder.Properties.Common.Default.ExperimentBroadcastTestMode;
            int minimumBitrate = 0;
            int maxBitrate = 0;
            int minimumPixels = 0;
            int maxPixels = 0;
            int mbrCount = 0;
            double mbrResolutionFactor = 0.0;
            double dFPS = 0.0;
            // A primary video device whose stream device is an image uses the secondary limits.
            // Only primary sinks get an audio quality level. A secondary non-video device leaves
            // all limits at zero and adds no audio level.
            if (args.IsPrimary)
            {
                if (this is VideoDevice)
                {
                    if (args.Stream.Device.MediaType == DeviceMediaType.Image)
                    {
                        minimumBitrate = Talmevel.Recorder.Properties.Common.Default.MP4SecondaryMBRMinimumBPS;
                        maxBitrate = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.VideoBitrate;
                        minimumPixels = Talmevel.Recorder.Properties.Common.Default.MP4SecondaryMBRMinimumPixels;
                        maxPixels = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.PixelCount;
                        mbrCount = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.MBRCount;
                        mbrResolutionFactor = Talmevel.Recorder.Properties.Common.Default.MP4SecondaryMBRResolutionFactor;
                        dFPS = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.Framerate;
                    }
                    else
                    {
                        minimumBitrate = Talmevel.Recorder.Properties.Common.Default.MP4MBRMinimumBPS;
                        maxBitrate = Talmevel.Recorder.Properties.Common.Default.PrimaryQualitySettings.VideoBitrate;
                        minimumPixels = Talmevel.Recorder.Properties.Common.Default.MP4MBRMinimumPixels;
                        maxPixels = Talmevel.Recorder.Properties.Common.Default.PrimaryQualitySettings.PixelCount;
                        mbrCount = Talmevel.Recorder.Properties.Common.Default.PrimaryQualitySettings.MBRCount;
                        mbrResolutionFactor = Talmevel.Recorder.Properties.Common.Default.MP4PrimaryMBRResolutionFactor;
                        dFPS = Talmevel.Recorder.Properties.Common.Default.PrimaryQualitySettings.Framerate;
                    }
                }
                audioQualityLevels.Add(new EncodeQualityLevel(Talmevel.Recorder.Properties.Common.Default.PrimaryQualitySettings.AudioBitrate));
            }
            else if (this is VideoDevice)
            {
                minimumBitrate = Talmevel.Recorder.Properties.Common.Default.MP4SecondaryMBRMinimumBPS;
                maxBitrate = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.VideoBitrate;
                minimumPixels = Talmevel.Recorder.Properties.Common.Default.MP4SecondaryMBRMinimumPixels;
                maxPixels = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.PixelCount;
                mbrCount = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.MBRCount;
                mbrResolutionFactor = Talmevel.Recorder.Properties.Common.Default.MP4SecondaryMBRResolutionFactor;
                dFPS = Talmevel.Recorder.Properties.Common.Default.SecondaryQualitySettings.Framerate;
            }

            double sourceFPS = 0.0;
            if (this is VideoDevice) // Only need to do this for video recordings, it's used to calculate the mbr.
            {
                ChkExpect.IsTrue(mbrResolutionFactor > 1E-08);

                // The method fills two parallel lists, pixel counts and bitrates, of the same
                // length. They are paired index by index into VideoQualityLevel entries.
                BitrateUtil.ComputeMBRLevelsVersion3(maxBitrate, minimumBitrate, maxPixels, minimumPixels, mbrResolutionFactor, dFPS, mbrCount, out mbrpx, out mbrbps);

                for (int i = 0; i < mbrpx.Count(); i++)
                {
                    videoQualityLevels.Add(new VideoQualityLevel(mbrpx[i], mbrbps[i]));
                }

                // The frame interval is in 100-nanosecond units, with 10,000,000 of them in a
                // second. For example, an interval of 333,333 gives about 30.0 fps. A zero
                // interval, or the test switch, uses the configured fallback instead. Non-video
                // devices keep sourceFPS at 0.0.
                long sourceFrameIntervalHNS = ((VideoDevice)this).FrameIntervalHNS;

                if (sourceFrameIntervalHNS == 0 || Talmevel.Recorder.Properties.Common.Default.TestSourceFrameIntervalHNSFallback)
                {
                    sourceFrameIntervalHNS = Recorder.Properties.Common.Default.SourceFrameIntervalHNSFallback;
                    Talmevel.LoggerLib.Logger.Log(EventDefinition.RecorderShared_FallbackSourceFrameInterval, Label, sourceFrameIntervalHNS);
                }

                sourceFPS = 10000000.0 / sourceFrameIntervalHNS;
            }

            MP4SinkType sinkType;
            // The experimental broadcast test mode takes priority over the local-view debugging
            // sink, and the standard sink is used otherwise.
            if (isExperimentalBroadcast)
            {
                sinkType = MP4SinkType.Experimental;
            }
            else if (Talmevel.Recorder.Properties.Common.Default.MP4Localview)
            {
                sinkType = MP4SinkType.Debugging;
            }
            else
            {
                sinkType = MP4SinkType.Standard;
            }

            // Output file names start from the stream path joined to its tag with a dot, for
            // example "C:\rec\s1" and tag "v" give "C:\rec\s1.v".
            string outputFileBase = string.Format("{0}.{1}", args.Stream.Path, args.Stream.Tag);

            // Primary and secondary sinks differ only in which encode-quality settings they pass
            // here. A target FPS of zero is passed as null.
            CMP4Renderer renderer = new CMP4Renderer(
                outputFileBase,
                Talmevel.Recorder.Properties.Common.Default.H264GOPDuration,
                sinkType,
                MP4VideoEncodeMode.Quality,
                args.IsPrimary ? Talmevel.Recorder.Properties.Common.Default.PrimaryH264HighestBitrateEncodeQuality : Talmevel.Recorder.Properties.Common.Default.SecondaryH264HighestBitrateEncodeQuality,
                args.IsPrimary ? Talmevel.Recorder.Properties.Common.Default.PrimaryH264LowerBitrateEncodeQuality : Talmevel.Recorder.Properties.Common.Default.SecondaryH264LowerBitrateEncodeQuality,
                Talmevel.Recorder.Properties.Common.Default.H264MaxQuantizer,
                Talmevel.Recorder.Properties.Common.Default.MP4MaxWidth,
                Talmevel.Recorder.Properties.Common.Default.MP4MaxHeight,
                sourceFPS,
                dTargetFPS == 0.0 ? (double?)null : dTargetFPS,
                audioQualityLevels,
                videoQualityLevels,
                enableAudio,
                true,
                true,
                true,
                Talmevel.Recorder.Properties.Common.Default.UseNewAvcLookahead,
                false);

            // A broadcast target of 0 uploads every video rendition and passes index -1. Otherwise
            // the single rendition whose bitrate is nearest the target is chosen, and ties keep
            // the earlier index. For example, levels of 3,000,000, 1,500,000 and 600,000 with a
            // target of 1,000,000 differ by 2,000,000, 500,000 and 400,000, so index 2 is picked.
            // Audio devices upload one rendition, and any other device type throws before the
            // renderer is attached.
            if (args.Stream.IsBroadcast)
            {
                int broadcastRenditionCount = 0;
                int primaryAndLowestLevelIndex = 0;
                if (this is VideoDevice)
                {
                    int targetBroadcastBitrate = (args.IsPrimary) ? Talmevel.Recorder.Properties.Common.Default.HLSBroadcastPrimaryTargetBPS : Talmevel.Recorder.Properties.Common.Default.HLSBroadcastSecondaryTargetBPS;
                    if (targetBroadcastBitrate == 0)
                    {
                        broadcastRenditionCount = videoQualityLevels.Count;
                        primaryAndLowestLevelIndex = -1;
                    }
                    else
                    {
                        // Select whichever rendition is closest to the configured broadcast BPS
                        broadcastRenditionCount = 1;
                        primaryAndLowestLevelIndex = 0;
                        for (int i = 1; i < videoQualityLevels.Count; ++i)
                        {
                            if (Math.Abs(videoQualityLevels[i].Bitrate - targetBroadcastBitrate) < Math.Abs(videoQualityLevels[primaryAndLowestLevelIndex].Bitrate - targetBroadcastBitrate))
                            {
                                primaryAndLowestLevelIndex = i;
                            }
                        }
                    }
                }
                else if (this is AudioDevice)
                {
                    broadcastRenditionCount = 1;
                    primaryAndLowestLevelIndex = 0;
                }
                else
                {
                    throw new ApplicationException("Unexpected device type for the broadcast");
                }

                // Getting a BroadcastUploader replaces any WMS sender already held. The uploader
                // must be initialized with the rendition count before the renderer is linked to
                // it.
                BroadcastUploader hlsUploader = this.GuaranteeBroadcastSender<BroadcastUploader>();
                hlsUploader.Initialize(broadcastRenditionCount, args.GetAuthLoginCookieFunc, args.HLSBroadcastSegmentDuration);

                renderer.EnableBroadcast(hlsUploader, primaryAndLowestLevelIndex, args.HLSBroadcastSegmentDuration);
            }

            this.m_device.AddRenderer(renderer);

            List<string> outputFiles = renderer.GetOutputFiles();

            var outputFilesByQualityLevel = renderer.GetOutputFilesByQualityLevel();

            // Files ending in .panrv or .panra are marked as needing backup conversion, and every
            // other file is ready to upload. The bitrate is filled in only for files that map to a
            // quality level.
            foreach (string fname in outputFiles)
            {
                FileUploadStatus uploadStatus = FileUploadStatus.Ready;
                if (fname.EndsWith(".panrv") || fname.EndsWith(".panra"))
                {
                    uploadStatus = FileUploadStatus.NeedsBackupConversion;
                }
                args.Stream.Files.Add(
                    new FileInfo()
                    {
                        FilePath = fname,
                        FileUploadStatus = uploadStatus,
                        Destination = FileDestination.Video,
                        BitRate = GetBitrate( fname, outputFilesByQualityLevel)
                    });
            }
        }

        /// <summary>
        /// Matches the file name against the renderer's map without regard to case and returns the
        /// first matching key's bitrate. Audio, thumbnail or single-rendition files that have no
        /// entry give null.
        /// </summary>
        private int? GetBitrate(string fileName, IDictionary<EncodeQualityLevel, string> outputFilesByQualityLevel)
        {
            // Find the bitrate for the specified file (or return null if no bitrate) - note that fileName could be a video, audio or "thumbs" file, so it might not always match (E.G. if no MBR, only 1 output rendition, etc...)
            int? ret = null;
            if (outputFilesByQualityLevel.Any(kvp => kvp.Value.Equals(fileName, StringComparison.InvariantCultureIgnoreCase)))
            {
                ret = outputFilesByQualityLevel.First(kvp => kvp.Value.Equals(fileName, StringComparison.InvariantCultureIgnoreCase)).Key.Bitrate;
            }

            return ret;
        }

        /// <summary>
        /// This is the end of the async call.
        /// </summary>
        private void OnOperationComplete(IAsyncResult result)
        {
            DeviceOperationCompleteDelegate deviceOperationCallback;
            DeviceOperation operation;
            bool succeeded;

            lock (this.m_lstQueuedOperations)
            { 
                deviceOperationCallback = this.OnDeviceOperationComplete;
                this.m_deviceOperationResult.SetCompleted();
                if (deviceOperationCallback != null)
                {
                    operation = this.m_deviceOperationResult.Operation;
                    succeeded = this.DeviceState != Talmevel.Recorder.DeviceState.Error;
                    ThreadPool.QueueUserWorkItem(delegate { 
                        deviceOperationCallback(this, operation, succeeded);
                    });
                }

                // Handle any queued operations
                if (this.m_lstQueuedOperations.Any())
                {
                    var op = this.m_lstQueuedOperations.Dequeue();
                    Logger.Log(EventDefinition.RecorderShared_Recordable_OnOperationComplete, m_deviceOperationResult.Args.ID, m_deviceOperationResult.Operation.ToString(), op.Args.ID, op.Operation.ToString(), this.Info.Name);
                    this.m_deviceOperationResult = op;
                    this.m_deviceOperation.BeginInvoke(op.Operation, op.Args, OnOperationComplete, null);
                }
                else
                {
                    Logger.Log(EventDefinition.RecorderShared_Recordable_OnOperationCompleteNoWork, m_deviceOperationResult.Args.ID, m_deviceOperationResult.Operation.ToString(), this.Info.Name);
                }

                //Cleanup
                ((DeviceOperationDelegate)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
            }
        }

        /// <summary>
        /// Same as the full overload with no video host.
        /// </summary>
        public void StartPreview(bool isPrimary, IntPtr hWnd, bool bSynchronous, bool captureSystemAudio)
        {
            this.StartPreview(isPrimary, hWnd, null, bSynchronous, captureSystemAudio);
        }

        public void StartPreview(bool isPrimary, IntPtr hWnd, VideoHost videoHost, bool bSynchronous, bool captureSystemAudio)
        {
            // Preview args never carry a stream, so the broadcast sender is not started for
            // previews begun here.
            DeviceOperationArgs args = new DeviceOperationArgs()
            {
                IsPrimary = isPrimary,
                hWnd = hWnd,
                VideoHost = videoHost,
                CaptureSystemAudio = captureSystemAudio
            };

            if (bSynchronous)
            {
                this.PerformSynchronousDeviceOperation(DeviceOperation.StartPreview, args);
            }
            else
            {
                this.SetNextAsyncDeviceOperation(DeviceOperation.StartPreview, args);
            }
        }

        /// <summary>
        /// Same as the full overload with no window handle and no video host.
        /// </summary>
        public void StartRecording(bool isPrimary, RecordingInfoExt pRecording, bool bSynchronous, bool captureSystemAudio, bool autoStartPowerPoint, RecordableDeviceDescription audioDeviceInfo, AuthCookieCallback.GetAuthCookie getAuthLoginCookieFunc, TimeSpan hlsBroadcastSegmentDuration)
        {
                this.StartRecording(isPrimary, pRecording, IntPtr.Zero, null, bSynchronous, captureSystemAudio, autoStartPowerPoint, audioDeviceInfo, getAuthLoginCookieFunc, hlsBroadcastSegmentDuration);
        }

        public void StartRecording(bool isPrimary, RecordingInfoExt pRecording, IntPtr hWnd, VideoHost videoHost, bool bSynchronous, bool captureSystemAudio, bool autoStartPowerPoint, RecordableDeviceDescription audioDeviceInfo, AuthCookieCallback.GetAuthCookie getAuthLoginCookieFunc, TimeSpan hlsBroadcastSegmentDuration)
        {
            // The argument checks run before any state change or queuing. A negative segment
            // duration is rejected, and zero is accepted.
            ChkArg.IsNotNull(pRecording, nameof(pRecording));

            ChkArg.IsNotNull(getAuthLoginCookieFunc, nameof(getAuthLoginCookieFunc));

            ChkArg.IsGreaterThanOrEqualTo(hlsBroadcastSegmentDuration, TimeSpan.Zero, nameof(hlsBroadcastSegmentDuration));

            EventStream es = null;
            DeviceOperationArgs args = new DeviceOperationArgs()
            {
                IsPrimary = isPrimary,
                StartPresenting = autoStartPowerPoint,
                AudioDevice = audioDeviceInfo,
                hWnd = hWnd,
                VideoHost = videoHost,
                CaptureSystemAudio = captureSystemAudio,
                GetAuthLoginCookieFunc = getAuthLoginCookieFunc,
                HLSBroadcastSegmentDuration = hlsBroadcastSegmentDuration
            };

            // A new event stream is created on the recording for each start, and every event the
            // device raises saves the whole recording.
            if (this.RecordsEvents)
            {
                es = pRecording.CreateEventStream(this.Info, true);
                args.EventStream = es;
                args.OnEvent = delegate(Recordable pDevice) {
                    pRecording.Save();
                };
            }

            // ActiveStream may be null here. In that case the broadcast sender is not started for
            // this recording.
            if (RecordsStream)
            {
                args.Stream = this.ActiveStream;
            }

            if (bSynchronous)
            {
                this.PerformSynchronousDeviceOperation(DeviceOperation.StartRecording, args);
            }
            else
            {
                this.SetNextAsyncDeviceOperation(DeviceOperation.StartRecording, args);
            }
        }

        /// <summary>
        /// The stop carries the current ActiveStream, and the broadcast sender is disposed after
        /// the stop whether or not the subclass work succeeds.
        /// </summary>
        public virtual void StopRecording(bool isPrimary, bool bSynchronous)
        {
            DeviceOperationArgs args = new DeviceOperationArgs()
            {
                IsPrimary = isPrimary,
                Stream = this.ActiveStream
            };

            if (bSynchronous)
            {
                this.PerformSynchronousDeviceOperation(DeviceOperation.StopRecording, args);
            }
            else
            {
                this.SetNextAsyncDeviceOperation(DeviceOperation.StopRecording, args);
            }
        }

        /// <summary>
        /// Any description that provides video qualifies. Audio-only devices do not.
        /// </summary>
        public static bool CanBePrimaryVideo(RecordableDeviceDescription device)
        {
            return device.ProvidesVideo;
        }

        /// <summary>
        /// Builds one description per connected screen, in the order the screens are listed, with
        /// its bounds and primary flag.
        /// </summary>
        public static IEnumerable<ScreenCaptureDeviceDescription> ListScreenCaptureDevices()
        {
            var screens = new List<ScreenCaptureDeviceDescription>();

            foreach (var s in Screen.AllScreens)
            {
                screens.Add(new ScreenCaptureDeviceDescription(s.DeviceName, s.Bounds.Left, s.Bounds.Top, s.Bounds.Width, s.Bounds.Height, s.Primary, Recordable.ScreenCaptureDeviceID));
            }

            return screens;
        }

        public static bool IsAppCaptureDevice(Recordable device)
        {
            return (device is PowerPointRecorder || device.Info is ScreenCaptureDeviceDescription);
        }

        /// <summary>
        /// The preview mode given for the screens is also used for the PowerPointRecorder preview.
        /// </summary>
        public static IEnumerable<Recordable> GetAppCaptureDevices(bool useWPFPreview, Mutex deviceOperationMutex, bool includePPT)
        {
            return GetAppCaptureDevices(useWPFPreview, deviceOperationMutex, useWPFPreview, includePPT);
        }

        /// <summary>
        /// Screen devices are always included. A PowerPointRecorder is added only when requested
        /// and when its state is not NotAvailable. An exception while creating it is logged and the
        /// screen devices are still returned. Exceptions from the screen device constructors are
        /// not caught here.
        /// </summary>
        public static IEnumerable<Recordable> GetAppCaptureDevices(bool useWPFPreview, Mutex deviceOperationMutex, bool pptPreview, bool includePPT)
        {
            List<Recordable> device = new List<Recordable>();

            foreach (var screen in Recordable.ListScreenCaptureDevices())
            {
                device.Add(new VideoDevice(screen, useWPFPreview, deviceOperationMutex, false, null ));
            }

            try
            {
                if (includePPT)
                {
                    var pptRecorder = new PowerPointRecorder(pptPreview);
                    if (pptRecorder.State != PowerPointRecorder.PowerPointState.NotAvailable)
                    {
                        device.Add(pptRecorder);
                    }
                }
            }
            catch (Exception ex)
            {
                Talmevel.LoggerLib.Logger.Log(EventDefinition.RecorderShared_GetAppCaptureDevices_Exception, ex);
            }

            return device;
        }

        /// <summary>
        /// Keeps at most one sender. A sender of another type is disposed before a new T is
        /// created, so asking for a WMS sender and then an HLS uploader leaves only the uploader.
        /// </summary>
        protected T GuaranteeBroadcastSender<T>() where T : IBroadcastSender, new()
        {
            if (this.broadcastSender != null && !(this.broadcastSender is T))
            {
                this.broadcastSender.Dispose();
                this.broadcastSender = null;
            }

            if (this.broadcastSender == null)
            {
                this.broadcastSender = (IBroadcastSender)Activator.CreateInstance(typeof(T));
            }

            return (T)this.broadcastSender;
        }


        /// <summary>
        /// Whether the recording has been prepared with the necessary parameters
        /// to begin preview or recording
        /// </summary>
        public bool NeedsBroadcastParameters
        {
            // This is false when no sender exists. It is true only between sender creation in sink
            // setup and a successful Start.
            get
            {
                return this.broadcastSender != null && !this.broadcastSender.Started;
            }
        }

        #region state tracking

        /// <summary>
        /// The queue is also the lock object for the current operation result, so every read or
        /// write of m_deviceOperationResult goes through this lock.
        /// </summary>
        private Queue<DeviceOperationResult> m_lstQueuedOperations = new Queue<DeviceOperationResult>();

        /// <summary>
        /// The constructor sets this to the inverse of hasUIThread.
        /// </summary>
        protected bool processThumbnailCallback = true;
        protected long[] lastMediaSampleCounts;
        private const int SampleTrackerTypeCount = 7;

        /// <summary>
        /// Failure injection runs first, so a forced failure throws or hangs before the device is
        /// touched.
        /// </summary>
        protected void StartDevice(bool isPrimary, bool isPreview)
        {
            this.ApplyForceDeviceStartFailureSettings(isPrimary, isPreview);
            this.m_device.Start();
        }

        /// <summary>
        /// Works only in debug mode. The settings are reloaded so edits made while the program runs
        /// take effect. Each of the four force flags matches one combination of primary or
        /// secondary and preview or recording. Hang takes priority over out-of-memory when both are
        /// set, and that combination is logged. A hang sleeps the worker forever, so later queued
        /// operations and synchronous callers also wait forever. Thrown exceptions reach
        /// PerformActualDeviceOperation and put the device in Error.
        /// </summary>
        private void ApplyForceDeviceStartFailureSettings(bool isPrimary, bool isPreview)
        {
            if (Recorder.Properties.SystemSettings.Default.EnableDebugMode)
            {
                bool forceFailure = false;
                Recorder.Properties.SystemSettings.Default.Reload();
                if (Recorder.Properties.SystemSettings.Default.ForcePrimaryDeviceStartPreviewFailure && isPrimary && isPreview)
                {
                    forceFailure = true;
                }

                if (Recorder.Properties.SystemSettings.Default.ForcePrimaryDeviceStartRecordingFailure && isPrimary && !isPreview)
                {
                    forceFailure = true;
                }

                if (Recorder.Properties.SystemSettings.Default.ForceSecondaryDeviceStartPreviewFailure && !isPrimary && isPreview)
                {
                    forceFailure = true;
                }

                if (Recorder.Properties.SystemSettings.Default.ForceSecondaryDeviceStartRecordingFailure && !isPrimary && !isPreview)
                {
                    forceFailure = true;
                }

                if (forceFailure)
                {
                    if (Recorder.Properties.SystemSettings.Default.ForceDeviceOperationHangFailure && Recorder.Properties.SystemSettings.Default.ForceDeviceStartOOMFailure)
                    {
                        Talmevel.LoggerLib.Logger.Log(EventDefinition.RecorderShared_BadForceFailureSettings);
                    }

                    if (Recorder.Properties.SystemSettings.Default.ForceDeviceOperationHangFailure)
                    {
                        Talmevel.LoggerLib.Logger.Log(EventDefinition.RecorderShared_ForcingDeviceStartHang);
                        Thread.Sleep(Timeout.Infinite);
                    }
                    else if (Recorder.Properties.SystemSettings.Default.ForceDeviceStartOOMFailure)
                    {
                        throw new OutOfMemoryException("Simulated device start out-of-memory failure");
                    }
                    else
                    {
                        throw new Exception("Simulated device start failure");
                    }
                }
            }
        }

        /// <summary>
        /// The counters are reset before the forced-failure check, so they are zeroed even when a
        /// simulated stop failure then throws.
        /// </summary>
        protected void StopDevice(bool isPrimary)
        {
            this.ResetMediaSampleCounters();

            this.ApplyForceDeviceStopFailureSettings(isPrimary);
            this.m_device.Stop();
        }

        /// <summary>
        /// Uses the same debug-mode rules as the start injection, but with a single hang-or-throw
        /// choice and no out-of-memory option.
        /// </summary>
        private void ApplyForceDeviceStopFailureSettings(bool isPrimary)
        {
            if (Recorder.Properties.SystemSettings.Default.EnableDebugMode)
            {
                bool forceFailure = false;
                Recorder.Properties.SystemSettings.Default.Reload();
                if (Recorder.Properties.SystemSettings.Default.ForcePrimaryDeviceStopFailure && isPrimary)
                {
                    forceFailure = true;
                }

                if (Recorder.Properties.SystemSettings.Default.ForceSecondaryDeviceStopFailure && !isPrimary)
                {
                    forceFailure = true;
                }

                if (forceFailure)
                {
                    if (Recorder.Properties.SystemSettings.Default.ForceDeviceOperationHangFailure)
                    {
                        Talmevel.LoggerLib.Logger.Log(EventDefinition.RecorderShared_ForcingDeviceStopHang);
                        Thread.Sleep(Timeout.Infinite);
                    }
                    else
                    {
                        throw new Exception("Simulated device stop failure");
                    }
                }
            }
        }

        public static List<RecordableDeviceDescription> GetUsableAVDevices()
        {
            return GetUsableAVDevices(CRecordableDevice.ListDevices());
        }

        /// <summary>
        /// Drops devices whose name matches the blacklist pattern without regard to case, and
        /// devices with media type None. The same filter applies whether the device would be
        /// primary or secondary.
        /// </summary>
        public static List<RecordableDeviceDescription> GetUsableAVDevices(List<RecordableDeviceDescription> devices)
        {
            // Allow the blacklist to apply to both primary and secondary devices
            List<RecordableDeviceDescription> filteredDevices = devices
                                    .Where(d => !(Regex.IsMatch(d.Name, Recorder.Properties.SystemSettings.Default.BlacklistedRecordingDevicesRegex, RegexOptions.IgnoreCase) || d.MediaType == DeviceMediaType.None))
                                    .ToList();
            return filteredDevices;
        }

        public static bool IsSameDevice(Recordable device1, Recordable device2)
        {
            // Two null references count as the same device. A single null never matches. Non-null
            // devices are compared by their descriptions, not by reference.
            return device1 == device2 || (device1 != null && device2 != null &&
                                          RecordableDeviceDescription.IsSameDevice(device1.Info, device2.Info));
        }

        /// <summary>
        /// Checks if this device is still connected to the computer
        /// </summary>
        /// <returns>True if the device is connected, false otherwise</returns>
        protected bool IsDeviceConnected()
        {
            // With the setting off the device is always taken as connected. With it on, every call
            // enumerates all capture devices and screens and matches on DeviceID.
            if (Recorder.Properties.Common.Default.RecheckDeviceConnectedOnStateTransition)
            {
                List<RecordableDeviceDescription> devices = GetUsableAVDevices();
                IEnumerable<ScreenCaptureDeviceDescription> screenCaptureDevices = ListScreenCaptureDevices();

                return devices.Any(d => d.DeviceID == Info.DeviceID) ||
                       screenCaptureDevices.Any(d => d.DeviceID == Info.DeviceID);
            }
            return true;
        }

        /// <summary>
        /// The device is disposed before the exception, so m_device is null and
        /// CanShowDeviceSettings is false afterwards.
        /// </summary>
        protected void CheckDeviceConnected()
        {
            if (!IsDeviceConnected())
            {
                CleanupDevice();
                throw new Exception("The device is not available");
            }
        }

        /// <summary>
        /// The null check makes repeated calls harmless. Subclasses that override it should keep
        /// clearing m_device, because CheckDeviceConnected relies on this cleanup.
        /// </summary>
        protected virtual void CleanupDevice()
        {
            if (this.m_device != null)
            {
                this.m_device.Dispose();
                this.m_device = null;
                this.CanShowDeviceSettings = false;
            }
        }

        #endregion

        #region Media Sample Count

        /// <summary>
        /// Blocking only happens in debug mode. A secondary device never blocks audio. The primary
        /// uses its own audio and video flags, while the secondary uses only the secondary video
        /// flag.
        /// </summary>
        public void ConfigureSampleTrackers(bool isPrimary)
        {
            bool blockAudio = false;
            bool blockVideo = false;

            if (Recorder.Properties.SystemSettings.Default.EnableDebugMode)
            {
                blockAudio = isPrimary ? Recorder.Properties.SystemSettings.Default.BlockPrimaryAudioSamples : false;
                blockVideo = isPrimary ? Recorder.Properties.SystemSettings.Default.BlockPrimaryVideoSamples : Recorder.Properties.SystemSettings.Default.BlockSecondaryVideoSamples;
            }

            this.m_device.ConfigureSampleTrackers(blockAudio, blockVideo);
        }

        public bool SampleTrackingSupported(SampleTrackerType type)
        {
            bool bSampleTrackingSupported = false;

            // Returns false when there is no device or when tracking is disabled, so
            // CheckDeviceSampleTrackersForFailure skips every type in those cases.
            if (this.m_device != null && !Recorder.Properties.Common.Default.DisableSampleTracking)
            {
                bSampleTrackingSupported = this.m_device.SampleTrackingSupported(type);
            }

            return bSampleTrackingSupported;
        }

        /// <summary>
        /// The local baselines and the device counters are zeroed together under the lock, so
        /// NewMediaSamplesDetected never compares a new count against an old baseline.
        /// </summary>
        protected void ResetMediaSampleCounters()
        {
            lock (this)
            {
                for (int eachCounter = 0; eachCounter < lastMediaSampleCounts.Length; ++eachCounter)
                {
                    lastMediaSampleCounts[eachCounter] = 0;
                }

                this.m_device.ResetMediaSampleCounters();
            }
        }

        public long GetMediaSampleCount(SampleTrackerType type)
        {
            // Callers must check the disable setting first, because this throws instead of
            // returning zero.
            if (Recorder.Properties.Common.Default.DisableSampleTracking)
            {
                throw new Exception("Sample tracking is disabled");
            }

            lock(this)
            {
                return this.m_device.GetMediaSampleCount(type);
            }
        }

        /// <summary>
        /// Compares the current count with the count seen at the previous call and stores the new
        /// one, so each call uses up the change. For example, with a baseline of 120, a count of
        /// 150 gives true and a second call at 150 gives false. GetMediaSampleCount takes the same
        /// lock again, which is allowed because monitor locks are re-entrant.
        /// </summary>
        public bool NewMediaSamplesDetected(SampleTrackerType type)
        {
            if (Recorder.Properties.Common.Default.DisableSampleTracking)
            {
                throw new Exception("Sample tracking is disabled");
            }

            bool bNewMediaSamples = false;

            lock(this)
            {
                long curSampleCount = GetMediaSampleCount(type);
                long delta = curSampleCount - lastMediaSampleCounts[(int)type];
                lastMediaSampleCounts[(int)type] = curSampleCount;

                if (delta > 0)
                {
                    bNewMediaSamples = true;
                }
            }
            return bNewMediaSamples;
        }

        /// <summary>
        /// Each supported type that shows no new samples since its last check gets one log entry,
        /// naming the video or audio device where relevant. Because the check updates the
        /// baselines, calling it moves the comparison point for any later NewMediaSamplesDetected
        /// call.
        /// </summary>
        public void CheckDeviceSampleTrackersForFailure(string videoDeviceName, string audioDeviceName)
        {
            videoDeviceName = !string.IsNullOrWhiteSpace(videoDeviceName) ? videoDeviceName : "UNKNOWN VIDEO DEVICE";
            audioDeviceName = !string.IsNullOrWhiteSpace(audioDeviceName) ? audioDeviceName : "UNKNOWN AUDIO DEVICE";
            for (int typeIndex = 0; typeIndex < SampleTrackerTypeCount; ++typeIndex)
            {
                SampleTrackerType type = (SampleTrackerType)typeIndex;
                bool dataLikelyMissing = SampleTrackingSupported(type) && !NewMediaSamplesDetected(type);
                if (dataLikelyMissing)
                {
                    switch (type)
                    {
                        case SampleTrackerType.PrimaryVideo:
                            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_PrimaryVideo, videoDeviceName);
                            break;

                        case SampleTrackerType.PrimaryAudio:
                            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_PrimaryAudio, audioDeviceName);
                            break;

                        case SampleTrackerType.SecondaryAudio:
                            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_SecondaryAudio, type.ToString());
                            break;

                        case SampleTrackerType.PrimaryAudioRecord:
                            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_RecordingWrite, audioDeviceName, type.ToString());
                            break;

                        case SampleTrackerType.SecondaryVideoRecord:
                            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_RecordingWrite, videoDeviceName, type.ToString());
                            break;

                        case SampleTrackerType.PrimaryAudioBroadcast:
                            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_Broadcast, audioDeviceName, type.ToString());
                            break;

                        case SampleTrackerType.SecondaryVideoBroadcast:
                            Logger.LogSafe(EventDefinition.Recorder_NoDataDetected_Broadcast, videoDeviceName, type.ToString());
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Public ID for the recording session including this device
        /// </summary>
        public Guid StreamId { get; set; }

        /// <summary>
        /// The signature of PerformDeviceOperationBase. OnOperationComplete casts back to this type
        /// to call EndInvoke.
        /// </summary>
        protected delegate void DeviceOperationDelegate(DeviceOperation op, DeviceOperationArgs args);

        private DeviceState deviceState;

        private DeviceOperationDelegate m_deviceOperation;
        /// <summary>
        /// The running operation, or the last one when the worker is idle. It is never null after
        /// construction and is read and written only under the queue lock.
        /// </summary>
        private DeviceOperationResult m_deviceOperationResult;
        protected bool m_bHasUIThread;
        /// <summary>
        /// Null when no cross-device serialization is wanted. It is never disposed here.
        /// </summary>
        protected Mutex m_deviceOperationMutex;

        private bool canShowDeviceSettings;
        /// <summary>
        /// Null after CleanupDevice. Starting, stopping, renderer setup and sample counter methods
        /// all call it directly, so it must be set before them.
        /// </summary>
        protected CRecordableDevice m_device;
        /// <summary>
        /// Static, so one dictionary is shared by every Recordable and keyed by instance.
        /// </summary>
        public static Dictionary<Recordable, IntPtr> MediaEventHandles = new Dictionary<Recordable, IntPtr>();

        /// <summary>
        /// Created only by GuaranteeBroadcastSender and disposed by StopRecording or a type change.
        /// </summary>
        protected IBroadcastSender broadcastSender;

        #region\

        //Define audio data for thumbnail draw
        protected class HistogramData
        {
            /// <summary>
            /// All four buffers get the configured size, and the MinValue timestamp marks that no
            /// thumbnail has been published yet.
            /// </summary>
            public HistogramData(int configuredHistogramSize)
            {
                this.ConfiguredHistogramSize = configuredHistogramSize;
                this.MonoBufferSize = configuredHistogramSize;
                this.StereoBufferSize = configuredHistogramSize * 2;
                this.Channel1CallbackBuffer = new byte[configuredHistogramSize];
                this.Channel1ThumbnailBuffer = new byte[configuredHistogramSize];
                this.Channel2CallbackBuffer = new byte[configuredHistogramSize];
                this.Channel2ThumbnailBuffer = new byte[configuredHistogramSize];
                this.ThumbnailTimestamp = DateTime.MinValue;
            }
            public int ConfiguredHistogramSize { get; set; }

            public int MonoBufferSize { get; set; }

            public int StereoBufferSize { get; set; }

            /// <summary>
            /// Callback buffers collect samples as they arrive. Thumbnail buffers hold the last
            /// complete interval and are what GetHistogramData copies.
            /// </summary>
            public byte[] Channel1CallbackBuffer { get; set; }

            public byte[] Channel1ThumbnailBuffer { get; set; }

            /// <summary>
            /// The index of the next slot to write for microphone samples. The system audio index
            /// below advances on its own, and both reset together when either one fills the buffer.
            /// </summary>
            public int Channel1CallbackIndex { get; set; }

            public int Channel1SystemAudioCallbackIndex { get; set; }

            public byte[] Channel2CallbackBuffer { get; set; }

            public byte[] Channel2ThumbnailBuffer { get; set; }

            public int Channel2CallbackIndex { get; set; }

            public int Channel2SystemAudioCallbackIndex { get; set; }

            /// <summary>
            /// Set each time a callback buffer is published. GetHistogramData compares it with the
            /// current time to reject stale data.
            /// </summary>
            public DateTime ThumbnailTimestamp { get; set; }

            public bool IsAudioChannel2DataValid { get; set; }

            /// <summary>
            /// Returns channel 1 written twice, for example [1,2] becomes [1,2,1,2], to fill a
            /// stereo result from mono data.
            /// </summary>
            public byte[] GetDuplicateChannel1ThumbnailBuffer()
            {
                return this.Channel1ThumbnailBuffer.Concat(this.Channel1ThumbnailBuffer).ToArray();
            }

            /// <summary>
            /// Replaces the arrays instead of clearing them, so copies already handed out are not
            /// affected. IsAudioChannel2DataValid is left as it was.
            /// </summary>
            public void ResetBuffers()
            {
                this.MonoBufferSize = this.ConfiguredHistogramSize;
                this.StereoBufferSize = this.ConfiguredHistogramSize * 2;
                this.Channel1CallbackBuffer = new byte[this.ConfiguredHistogramSize];
                this.Channel1ThumbnailBuffer = new byte[this.ConfiguredHistogramSize];
                this.Channel1CallbackIndex = 0;
                this.Channel1SystemAudioCallbackIndex = 0;
                this.Channel2CallbackBuffer = new byte[this.ConfiguredHistogramSize];
                this.Channel2ThumbnailBuffer = new byte[this.ConfiguredHistogramSize];
                this.Channel2CallbackIndex = 0;
                this.Channel2SystemAudioCallbackIndex = 0;
                this.ThumbnailTimestamp = DateTime.MinValue;
            }
        }
        protected HistogramData histogramData;
        protected const int c_histThumbnailValidMultiple = 6; //Draw the audio thumbnail only if the audio data have been updated within 6 thumbnail intervals

        /// <summary>
        /// The constructor sets DuplicateMono only when thumbnails are supported. Otherwise this
        /// holds the enum's default value until SetHistogramModeType is called.
        /// </summary>
        public RemoteRecorderAudioHistogramType AudioHistogramModeType { get; set; }

        #endregion
    }
}

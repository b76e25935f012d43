/*
 * Adds audio monitoring to a recordable device. It finds the matching Windows audio endpoints and
 * turns their readings into primary, system and combined VU levels that raise property-change
 * notifications, and it feeds samples into histogram thumbnails and a histogram file. While sinks
 * are set up for the primary stream, AddHistogramAndVUMeterCallback first calls
 * InitializeAudioDeviceProperties. When an endpoint is found, a SafeTimer polls it every
 * VUPollingFrequency; otherwise delegates on histogram renderers deliver the samples. Either way,
 * samples go to ProcessThumbnailCallback when processThumbnailCallback is set, and through
 * VUCallback into the level properties when it is not. StopRecording clears the polling references
 * and shuts the timer down before the base class stops.
 */
using System;
using Talmevel.Common;
using Talmevel.Common.SafeTimer;
using Talmevel.Common.Helpers;
using Talmevel.Data.Public.Models;
using Talmevel.Log.Application;
using Talmevel.Media;
using Talmevel.Media.AudioDevice;
using Talmevel.Recorder.VolumeTracking;
using Talmevel.Shared.Locations;
using Talmevel.LoggerLib;
using EventDefinition = Talmevel.LoggerLib.EventDefinition;

namespace Talmevel.Recorder
{
    /// <summary>
    /// Subclasses provide m_device and Info; the level properties here are kept in the range 0 to 1
    /// by dividing byte samples by 255 or by clamping.
    /// </summary>
    public abstract class RecordableWithAudio : Recordable
    {
        /// <summary>
        /// Each endpoint is held twice. The public property raises change notifications and
        /// releases gain callbacks on replacement, while the matching VUUpdate copy is what the
        /// timer callback reads, so cleanup can null only the copy to stop polling.
        /// </summary>
        private AudioDeviceWrapper primaryAudioDeviceProperties;
        private AudioDeviceWrapper PrimaryAudioDevicePropertiesVUUpdate;
        private AudioDeviceWrapper systemAudioDeviceProperties;
        private AudioDeviceWrapper SystemAudioDevicePropertiesVUUpdate;
        /// <summary>
        /// The timer polls about ten times a second; a shorter interval means more endpoint queries
        /// and more thumbnail callbacks.
        /// </summary>
        protected readonly System.TimeSpan VUPollingFrequency = System.TimeSpan.FromMilliseconds(100);
        /// <summary>
        /// Passed to SafeTimer.Shutdown by CleanupAudioDeviceProperties, in whatever unit that
        /// method expects.
        /// </summary>
        protected readonly int VUShutdownTimeout = 1;
        protected SafeTimer VUUpdateTimer;

        /// <summary>
        /// Backing fields for the level properties. Set them through the properties so that
        /// notifications fire and VULevel is recomputed.
        /// </summary>
        protected double primaryAudioLevel;
        protected double systemAudioLevel;
        protected double vuLevel;
        
        /// <summary>
        /// Keeps the highest primary level seen and is never lowered here; system audio does not
        /// feed it.
        /// </summary>
        public double maxAudioLevel;

        public RecordableWithAudio(RecordableDeviceDescription desc, bool hasUIThread, System.Threading.Mutex deviceOperationMutex, bool supportThumbnails) : base(desc, hasUIThread, deviceOperationMutex, supportThumbnails) { }

        /// <summary>
        /// The VU references are cleared and the timer is shut down first, so that no poll reads
        /// the devices while the base class tears the recording down.
        /// </summary>
        public override void StopRecording(bool isPrimary, bool bSynchronous)
        {
            this.CleanupAudioDeviceProperties();
            base.StopRecording(isPrimary, bSynchronous);
        }

        #region Histogram and VU Meter
        protected override void SetupRecordingSinks(DeviceOperationArgs args)
        {
            base.SetupRecordingSinks(args);

            // The histogram and VU hookup runs only for the primary stream. A secondary stream
            // gets just the base sinks and no histogram file entry.
            if (args.IsPrimary)
            {
                // The histogram file goes into the stream's recording directory and is named from
                // the stream's public ID.
                string histFilePath = PathHelpers.PathCombine(args.Stream.RecordingDir, FileLocations.HistogramFilename(args.Stream.PublicID));
                this.AddHistogramAndVUMeterCallback(args.CaptureSystemAudio, histFilePath);

                // The histogram file is registered as a stream file already queued for upload,
                // alongside whatever the base sinks added.
                args.Stream.Files.Add(new FileInfo
                {
                    FilePath = histFilePath,
                    FileUploadStatus = FileUploadStatus.UploadQueued
                });
            }
        }

        /// <summary>
        /// Combined meter value, written only by SetVULevel when either source level changes.
        /// </summary>
        public virtual double VULevel
        {
            get
            {
                return this.vuLevel;
            }
            private set
            {
                // An exact comparison drops repeated readings, so a steady signal raises no
                // notification on each poll.
                if (this.vuLevel != (value))
                {
                    vuLevel = (value);
                    this.FirePropertyChanged("VULevel");
                }
            }
        }

        private void SetVULevel()
        {
            // Due to how this volume calculation is interpeted by other parts of the code assuming we add PrimaryAudioLevel and SystemAudioLevel together without capping to 1, 
            //     this volume calculation is prone to exceeding 1 and crashing Talmevel. 
            this.VULevel = Math.Max(this.PrimaryAudioLevel, this.SystemAudioLevel);
        }

        /// <summary>
        /// Level of the microphone or main input, from 0 to 1. Setting it updates maxAudioLevel,
        /// notifies, and recomputes VULevel in that order.
        /// </summary>
        public virtual double PrimaryAudioLevel
        {
            get
            {
                return this.primaryAudioLevel;
            }
            protected set
            {
                if (this.primaryAudioLevel != (value))
                {
                    this.primaryAudioLevel = value;
                    // Example: with maxAudioLevel 0.4, a new level of 0.7 raises it to 0.7; a
                    // later 0.2 leaves it at 0.7.
                    this.maxAudioLevel = Math.Max(this.primaryAudioLevel, this.maxAudioLevel);
                    this.FirePropertyChanged("PrimaryAudioLevel");
                    // VULevel is the larger of the two source levels. For example, primary 0.3 and
                    // system 0.8 give 0.8, which stays within 0 to 1 when both inputs do.
                    this.SetVULevel();
                }
            }
        }

        /// <summary>
        /// Level of system playback audio, from 0 to 1. Unlike the primary level, it does not touch
        /// maxAudioLevel.
        /// </summary>
        public virtual double SystemAudioLevel
        {
            get
            {
                return this.systemAudioLevel;
            }
            protected set
            {
                if (this.systemAudioLevel != (value))
                {
                    this.systemAudioLevel = value;
                    this.FirePropertyChanged("SystemAudioLevel");
                    this.SetVULevel();

                }
            }
        }

        /// <summary>
        /// Replacing the endpoint first unregisters every gain-changed callback on the old wrapper,
        /// so the old device no longer reports gain changes once it is replaced. Assigning the same
        /// instance does nothing.
        /// </summary>
        public AudioDeviceWrapper PrimaryAudioDeviceProperties
        {
            get
            {
                return this.primaryAudioDeviceProperties;
            }
            set
            {
                if (this.primaryAudioDeviceProperties != value)
                {
                    if (this.primaryAudioDeviceProperties != null)
                    {
                        // The null check covers the first assignment, when there is no earlier
                        // wrapper to release.
                        this.primaryAudioDeviceProperties.UnregisterAllGainChangedCallbacks();
                    }
                    this.primaryAudioDeviceProperties = value;
                    this.FirePropertyChanged("PrimaryAudioDeviceProperties");
                }
            }
        }

        public AudioDeviceWrapper SystemAudioDeviceProperties
        {
            get
            {
                return this.systemAudioDeviceProperties;
            }
            set
            {
                if (this.systemAudioDeviceProperties != value)
                {
                    if (this.systemAudioDeviceProperties != null)
                    {
                        this.systemAudioDeviceProperties.UnregisterAllGainChangedCallbacks();
                    }
                    this.systemAudioDeviceProperties = value;
                    this.FirePropertyChanged("SystemAudioDeviceProperties");
                }
            }
        }

        /// <summary>
        /// Gates system audio. When false, the timer reports a system level of 0 and the system
        /// renderer delegate ignores samples. AddHistogramAndVUMeterCallback sets it from
        /// captureSystemAudio.
        /// </summary>
        public bool SystemAudioPreviewEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Enumerates capture or render endpoints and returns the first whose friendly name matches
        /// the device description's name. Returns null when nothing matches, and callers treat that
        /// as having no endpoint.
        /// </summary>
        private AudioDeviceDescriptionWrapper GetAudioDeviceDescriptionWrapper(RecordableDeviceDescription recordableDeviceDescription, bool isCaptureDevice)
        {
            AudioDeviceDescriptionWrapper deviceWrapper = null;
            AudioDeviceEnumeratorWrapper audioDeviceWrapperEnum = new AudioDeviceEnumeratorWrapper();
            foreach (AudioDeviceDescriptionWrapper audioDeviceWrapper in audioDeviceWrapperEnum.DeviceDescriptions(isCaptureDevice))
            {
                String audioDeviceName = audioDeviceWrapper.DeviceFriendlyName();
                // Two matching rules are tried: the description name contains the endpoint name,
                // or the endpoint name contains the description name minus its last character. The
                // second rule lets a name that ends in a trailing digit still match an endpoint
                // name without that digit.
                if (recordableDeviceDescription.Name.Contains(audioDeviceName) ||
                    audioDeviceName.Contains(recordableDeviceDescription.Name.Substring(0, recordableDeviceDescription.Name.Length - 1)) /* the "1" in "Talmevel Primary Audio 1" is causing mismatch */)
                {
                    deviceWrapper = audioDeviceWrapper;
                    break;
                }
            }
            // The loop stops at the first match, so the enumerator's order decides which endpoint
            // wins when several names match.
            return deviceWrapper;
        }

        // This calls InitializeAudioDeviceProperties with the RecordableDeviceDescription return from the Device
        protected bool InitializeAudioDeviceProperties()
        {
            // Passing Info explicitly makes the overload below use the recordable's own
            // description.
            return this.InitializeAudioDeviceProperties(this.Info);
        }

        // requires that m_device != null
        // Some devices use a primary source which is not in the info.
        // in this case we should use the override to pass in the description from the device rather than from the
        // info.
        protected bool InitializeAudioDeviceProperties(RecordableDeviceDescription inputDeviceDescription)
        {
            // Returns true only when a primary capture endpoint was found and wired up, together
            // with the polling timer. Callers use false to fall back to renderer-driven VU
            // metering.
            bool retval = false;
            RecordableDeviceDescription rdd = null;
            // The system audio source is read from the device before any branch is taken, so
            // m_device must already be set even when the method ends up returning false.
            RecordableDeviceDescription microphoneDeviceDescription = m_device.GetSystemAudioSource();

            // A null argument falls back to Info, and ChkArg rejects the call if Info is null as
            // well.
            if (inputDeviceDescription != null)
            {
                rdd = inputDeviceDescription;
            }
            else
            {
                ChkArg.IsNotNull(this.Info, "this.Info cannot be null if inputDeviceDescription is null");
                rdd = this.Info;
            }

            // Don't need to create volume settings for external recordings
            if (rdd.MediaType == DeviceMediaType.PushEncoder && rdd.ProvidesAudio)
            {
                // A push encoder that provides its own audio gets no local endpoint or polling.
                retval = false;
            }
            else
            {
                OperatingSystem osInfo = System.Environment.OSVersion;
                // Endpoint volume queries are used only on Windows NT with major version 6 or
                // later; older systems return false.
                if (osInfo.Platform == System.PlatformID.Win32NT && osInfo.Version.Major >= 6)
                {
                    // Find audio endpoint for audio device
                    AudioDeviceDescriptionWrapper captureAudioDeviceWrapper = this.GetAudioDeviceDescriptionWrapper(rdd, true /*captureEndpoint*/);
                    // With no matching capture endpoint, no timer is created and the properties
                    // keep their earlier values.
                    if (captureAudioDeviceWrapper != null)
                    {
                        AudioDeviceEnumeratorWrapper audioDeviceWrapperEnum = new AudioDeviceEnumeratorWrapper();
                        AudioDeviceWrapper audioDeviceWrapper = audioDeviceWrapperEnum.GetDeviceFromDescription(captureAudioDeviceWrapper);
                        this.PrimaryAudioDeviceProperties = audioDeviceWrapper;
                        // Both references get the same wrapper. The public one serves
                        // notifications and gain callbacks, and the VUUpdate copy serves the
                        // timer.
                        this.PrimaryAudioDevicePropertiesVUUpdate = audioDeviceWrapper;
                        // The timer runs VUUpdateTimerCallback at the polling interval. This
                        // method only constructs the timer.
                        this.VUUpdateTimer = new SafeTimer(VUUpdateTimerCallback, this.VUPollingFrequency);

                        // The system source is matched among render endpoints (false), since
                        // system audio is playback rather than capture.
                        AudioDeviceDescriptionWrapper systemAudioDeviceDescription = microphoneDeviceDescription != null
                            ? this.GetAudioDeviceDescriptionWrapper(microphoneDeviceDescription, false /*captureEndpoint*/)
                            : null;
                        // The branch tests the source description rather than the looked-up
                        // endpoint, so GetDeviceFromDescription is called whenever a system source
                        // exists.
                        if (microphoneDeviceDescription != null)
                        {
                            AudioDeviceWrapper systemAudioDeviceWrapper = audioDeviceWrapperEnum.GetDeviceFromDescription(systemAudioDeviceDescription);
                            this.SystemAudioDeviceProperties = systemAudioDeviceWrapper;
                            this.SystemAudioDevicePropertiesVUUpdate = systemAudioDeviceWrapper;
                        }
                        // Success depends only on the primary endpoint; a missing system source
                        // still returns true.
                        retval = true;
                    }
                    else
                    {
                        retval = false;
                    }
                }
                else
                {
                    retval = false;  // No volume settings pre-Vista
                }
            }
            return retval;
        }

        /// <summary>
        /// Converts a byte sample to a 0 to 1 level; for example, 128 becomes 128/255, about 0.502.
        /// Only primary samples are also passed to VolumeStateController.
        /// </summary>
        protected void VUCallback(byte value, bool systemAudio)
        {
            if (systemAudio)
            {
                this.SystemAudioLevel = Convert.ToDouble(value) / 255;
            }
            else
            {
                this.PrimaryAudioLevel = Convert.ToDouble(value) / 255;
                // The controller receives the value after the property assignment, which is the
                // new level.
                VolumeStateController.Instance.HandleVolumeChange(this.PrimaryAudioLevel);
            }
        }

        /// <summary>
        /// Timer path, used only when InitializeAudioDeviceProperties succeeded. It reads both
        /// endpoints and sends their levels either to thumbnails or to the VU properties.
        /// </summary>
        protected void VUUpdateTimerCallback()
        {
            // This callback is invoked by the VU update timer every 100 ms, i.e. 10 FPS
            // Report system audio (laptop sound)
            float? systemAudioLevel = null;
            // The system level stays null when there is no system endpoint, and the reports below
            // then skip system audio.
            if (this.SystemAudioDevicePropertiesVUUpdate != null)
            {
                AudioDeviceVolumeData systemAudioDeviceProperties = this.SystemAudioDevicePropertiesVUUpdate.VolumeLevel();
                // The meter reading is scaled by twice the master volume and is zero when muted or
                // preview is off. For example, a meter of 0.4 at master volume 0.75 gives 0.4 ×
                // 1.5 = 0.6.
                systemAudioLevel = this.SystemAudioPreviewEnabled && !systemAudioDeviceProperties.m_fIsMuted ? this.SystemAudioDevicePropertiesVUUpdate.VULevel()
                    * (systemAudioDeviceProperties.m_flMasterVolume * 2.0f) : 0.0f;
                // The clamp keeps the scaled level at or below 1; a meter of 0.7 at full volume
                // gives 1.4, which becomes 1.
                systemAudioLevel = Math.Min(systemAudioLevel.Value, 1);
            }

            // Report primary audio (mic audio)
            if (this.PrimaryAudioDevicePropertiesVUUpdate != null)
            {
                // System levels are reported only inside this block, so without a primary endpoint
                // the computed system level is discarded.
                if (this.processThumbnailCallback)
                {
                    // callback is enabled, broadcast VU level for all the thumbnail calculation
                    if (this.AudioHistogramModeType == Data.Public.Models.RemoteRecorderAPI.RemoteRecorderAudioHistogramType.StereoAudioHistogram
                        || this.AudioHistogramModeType == Data.Public.Models.RemoteRecorderAPI.RemoteRecorderAudioHistogramType.SystemIsStereoAndMicIsMono) // only 2 tracks audio has been recording - system is stereo and mic is mono
                    {
                        // In a two-track mode, a device with more than one channel fills histogram
                        // slots 1 and 2 from its separate channels; otherwise only slot 1 is
                        // filled from the mixed level.
                        if (this.PrimaryAudioDevicePropertiesVUUpdate.ChannelsCount() > 1)
                        {
                            if (this.AvailableHistogramType != AudioHistogramType.Stereo)
                            {
                                this.AvailableHistogramType = AudioHistogramType.Stereo;
                            }
                            // stereo channels present
                            StereoAudioVolumeLevels volumeLevels = this.PrimaryAudioDevicePropertiesVUUpdate.StereoVULevels();
                            // Levels in the range 0 to 1 are scaled to bytes; for example, 0.6
                            // becomes 153, and the fraction is truncated.
                            this.ProcessThumbnailCallback((byte)(volumeLevels.m_flChannel1Level * 255), false /* recordingSystemAudio */, 1 /* histIndex */);
                            this.ProcessThumbnailCallback((byte)(volumeLevels.m_flChannel2Level * 255), false /* recordingSystemAudio */, 2 /* histIndex */);

                            if (systemAudioLevel.HasValue)
                            {
                                // System audio is sent to both slots so that its histogram matches
                                // the stereo primary layout.
                                this.ProcessThumbnailCallback((byte)(systemAudioLevel.Value * 255), true /* recordingSystemAudio */, 1 /* histIndex */);
                                this.ProcessThumbnailCallback((byte)(systemAudioLevel.Value * 255), true /* recordingSystemAudio */, 2 /* histIndex */);
                            }
                        }
                        else
                        {
                            // AvailableHistogramType is assigned only when it differs from the
                            // wanted type.
                            if (this.AvailableHistogramType != AudioHistogramType.Mono)
                            {
                                this.AvailableHistogramType = AudioHistogramType.Mono;
                            }
                            // no stereo channels
                            float volumeLevel = this.PrimaryAudioDevicePropertiesVUUpdate.VULevel();
                            this.ProcessThumbnailCallback((byte)(volumeLevel * 255), false /* recordingSystemAudio */, 1 /* histIndex */);

                            if (systemAudioLevel.HasValue)
                            {
                                this.ProcessThumbnailCallback((byte)(systemAudioLevel.Value * 255), true /* recordingSystemAudio */, 1 /* histIndex */);
                            }

                        }
                    }
                    else
                    {
                        // Single-track modes always report mono, whatever the device's channel
                        // count.
                        if (this.AvailableHistogramType != AudioHistogramType.Mono)
                        {
                            this.AvailableHistogramType = AudioHistogramType.Mono;
                        }

                        // only 1 track aduio has been recording - system is mono
                        // no stereo channels
                        float volumeLevel = this.PrimaryAudioDevicePropertiesVUUpdate.VULevel();
                        this.ProcessThumbnailCallback((byte)(volumeLevel * 255), false /* recordingSystemAudio */, 1 /* histIndex */);

                        if (systemAudioLevel.HasValue)
                        {
                            this.ProcessThumbnailCallback((byte)(systemAudioLevel.Value * 255), true /* recordingSystemAudio */, 1 /* histIndex */);
                        }
                    }
                }
                else
                {
                    // callback is disabled, broadcast VU level for foreground VU meter
                    float volumeLevel = this.PrimaryAudioDevicePropertiesVUUpdate.VULevel();
                    // Without thumbnail processing, levels go through VUCallback into the VU
                    // properties. For example, a meter of 0.5 becomes byte 127 and then about
                    // 0.498.
                    this.VUCallback((byte)(volumeLevel * 255), false /* recordingSystemAudio */);


                    if (systemAudioLevel.HasValue)
                    {
                        this.VUCallback((byte)(systemAudioLevel.Value * 255), true /* recordingSystemAudio */);
                    }
                }
            }
        }

        /// <summary>
        /// Hooks up histogram output and VU metering for the primary stream. It uses timer polling
        /// when endpoints are found, and renderer callbacks otherwise.
        /// </summary>
        protected void AddHistogramAndVUMeterCallback(bool captureSystemAudio, string histFilePath)
        {
            // A false result means there is no timer, so the delegates below must deliver samples
            // from the device's own audio renderers.
            if (!this.InitializeAudioDeviceProperties(this.m_device.GetPrimaryAudioSource()))
            {
                /* Primary audio VU meter callback */
                VUCallbackDelegate primaryVUMeterCallback = delegate(uint channelsCount, byte combinedSample, byte channel1Sample, byte channel2Sample)
                {
                    // Mirrors the thumbnail branching of the timer path, using the per-channel
                    // bytes that the renderer supplies.
                    if (this.processThumbnailCallback)
                    {
                        // the callback is enabled, we will use the callback to broadcast all the thumbnail information
                        if (this.AudioHistogramModeType == Data.Public.Models.RemoteRecorderAPI.RemoteRecorderAudioHistogramType.StereoAudioHistogram
                            || this.AudioHistogramModeType == Data.Public.Models.RemoteRecorderAPI.RemoteRecorderAudioHistogramType.SystemIsStereoAndMicIsMono) // only 2 tracks audio has been recording - system is stereo and mic is mono
                        {
                            // In two-track modes, channel bytes fill slots 1 and 2 when the
                            // callback reports more than one channel; otherwise the combined byte
                            // fills slot 1.
                            if (channelsCount > 1)
                            {
                                if (this.AvailableHistogramType != AudioHistogramType.Stereo)
                                {
                                    this.AvailableHistogramType = AudioHistogramType.Stereo;
                                }

                                this.ProcessThumbnailCallback(channel1Sample, false /* recordingSystemAudio */, 1 /* histIndex */);
                                this.ProcessThumbnailCallback(channel2Sample, false /* recordingSystemAudio */, 2 /* histIndex */);
                            }
                            else
                            {
                                if (this.AvailableHistogramType != AudioHistogramType.Mono)
                                {
                                    this.AvailableHistogramType = AudioHistogramType.Mono;
                                }
                                this.ProcessThumbnailCallback(combinedSample, false /* recordingSystemAudio */, 1 /* histIndex */);
                            }
                        }
                        else
                        {
                            if (this.AvailableHistogramType != AudioHistogramType.Mono)
                            {
                                this.AvailableHistogramType = AudioHistogramType.Mono;
                            }

                            this.ProcessThumbnailCallback(combinedSample, false /* recordingSystemAudio */, 1 /* histIndex */);
                        }
                    }
                    else
                    {
                        // the callback is disabled, report the VU level directly
                        this.VUCallback(combinedSample, false /* systemAudio */);
                    }
                };

                /* System audio VU meter callback */
                VUCallbackDelegate systemVUMeterCallback = delegate(uint channelsCount, byte combinedSample, byte channel1Sample, byte channel2Sample)
                {
                    // With system preview off, system samples are dropped, and SystemAudioLevel
                    // keeps its last value.
                    if (this.SystemAudioPreviewEnabled)
                    {
                        if (this.processThumbnailCallback)
                        {
                            // the callback is enabled, we will use the callback to broadcast all the thumbnail information
                            if (this.AudioHistogramModeType == Data.Public.Models.RemoteRecorderAPI.RemoteRecorderAudioHistogramType.StereoAudioHistogram
                                || this.AudioHistogramModeType == Data.Public.Models.RemoteRecorderAPI.RemoteRecorderAudioHistogramType.SystemIsStereoAndMicIsMono) // only 2 tracks audio has been recording - system is stereo and mic is mono
                            {
                                // Only the combined system sample is used, copied to both slots in
                                // two-track modes.
                                this.ProcessThumbnailCallback(combinedSample, true /* recordingSystemAudio */, 1 /* histIndex */);
                                this.ProcessThumbnailCallback(combinedSample, true /* recordingSystemAudio */, 2 /* histIndex */);
                            }
                            else
                            {
                                this.ProcessThumbnailCallback(combinedSample, true /* recordingSystemAudio */, 1 /* histIndex */);
                            }
                        }
                        else
                        {
                            // the callback is disabled, report the VU level directly
                            this.VUCallback(combinedSample, true /* systemAudio */);
                        }
                    }
                };

                // For CAudioDevice, the primary and system VU renderers are attached as audio
                // renderers, and a separate renderer without a callback writes the histogram file.
                if (this.m_device is CAudioDevice)
                {
                    CAudioDevice device = (CAudioDevice)m_device;
                    CHistogramRenderer primaryVUAndaudioRenderer = new CHistogramRenderer(null, primaryVUMeterCallback);
                    // The boolean chooses the source, with false for microphone audio and true for
                    // system audio. A system renderer is added only when system audio is captured.
                    device.AddAudioRenderer(primaryVUAndaudioRenderer, false /* false to render mic audio */);
                    if (captureSystemAudio)
                    {
                        CHistogramRenderer systemVUAndAudioRenderer = new CHistogramRenderer(null, systemVUMeterCallback);
                        device.AddAudioRenderer(systemVUAndAudioRenderer, true /* true to render system audio */);
                    }

                    // We also need to write the histogram file
                    CHistogramRenderer histogramRenderer = new CHistogramRenderer(histFilePath, null);
                    // Added through AddRenderer rather than AddAudioRenderer, so its source choice
                    // is left to the device.
                    m_device.AddRenderer(histogramRenderer);
                }
                else
                {
                    // Make a renderer to write the histogram file to disk
                    CHistogramRenderer histogramRenderer = new CHistogramRenderer(histFilePath, primaryVUMeterCallback);
                    // On other devices one renderer both writes the file and drives the primary VU
                    // callback, and there is no system audio callback.
                    m_device.AddRenderer(histogramRenderer);
                }
            }
            else
            {
                // VU metering is driven by the update timer, so only put the histogram on the hard DRIVE
                if (histFilePath != null)
                {
                    // The timer handles metering, so this renderer is built without a callback and
                    // only writes the file.
                    CHistogramRenderer hist = new CHistogramRenderer(histFilePath);
                    m_device.AddRenderer(hist);
                }
            }

            // Resetting both levels raises notifications and recomputes VULevel only if they were
            // non-zero.
            this.SystemAudioLevel = 0;
            this.PrimaryAudioLevel = 0;
            // Set last, so system samples received during setup are treated according to the
            // previous setting.
            this.SystemAudioPreviewEnabled = captureSystemAudio;
        }

        /// <summary>
        /// Nulls the VU references so that any later poll skips device reads, then shuts the timer
        /// down with VUShutdownTimeout.
        /// </summary>
        protected void CleanupAudioDeviceProperties()
        {
            // PrimaryAudioDeviceProperties and SystemAudioDeviceProperties are left assigned, so
            // their gain callbacks are released only when those properties are replaced.
            this.PrimaryAudioDevicePropertiesVUUpdate = null;
            this.SystemAudioDevicePropertiesVUUpdate = null;
            if (this.VUUpdateTimer != null)
            {
                this.VUUpdateTimer.Shutdown(this.VUShutdownTimeout);
            }
        }
        #endregion
    }
}

#nullable enable
namespace Talmevel.Media.Composition.MediaPackaging
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Threading.Tasks;

	using Talmevel.Common;
	using Talmevel.Common.Media;
	using Talmevel.Common.Tasks;
	using Talmevel.Log.Common;
	using Talmevel.Log.Operation;
	using Talmevel.Media.Common;
	using Talmevel.Media.Common.Encoding;
	using Talmevel.Media.MediaDetection;
	using Talmevel.Numerics.Int2;
	using Talmevel.Server.Services;
	using Talmevel.Settings;
	using Talmevel.Shared;
	using Talmevel.Shared.Media.ProgressTracking;
	using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
	using Talmevel.Storage.Scratch;
	using Constants = Talmevel.Media.Common.Constants;

	/// <summary>
	/// Encodes a stream's media into Primary or Secondary identity files
	/// (vs. Viewer or Local) and generates audio wav histogram.
	/// </summary>
	public partial class EditStreamCreationTask : IMediaPackagerSubtask
	{
		/// <summary>
		/// The weight of various progress points in this task.
		/// </summary>
		public static class ProgressWeights
		{
			/// <summary>
			/// These are relative weights among the child progress nodes. With all three stages
			/// present the total is 1.6, so the encode stage counts for 1.0/1.6, about 62%.
			/// </summary>
			public static readonly double AudioHist = 0.5;
			public static readonly double DetectAfterEncode = 0.02;
			public static readonly double Encode = 1.0;
			public static readonly double Remux = 0.1;
		}

		/// <summary>
		/// Ensures that a given list of media files does not have multiple MediaFiles
		/// with the same video bitrate.  This method modifies in place.
		/// </summary>
		protected static void EnsureUniqueVideoBitrates(IList<MediaFile> mediaFiles)
		{
			ChkArg.IsNotNull(mediaFiles, nameof(mediaFiles));

			// The set is keyed on the nullable bitrate, so two files with an unknown bitrate count
			// as duplicates.
			HashSet<double?> bitratesFound = new HashSet<double?>();
			for (int i = 0; i < mediaFiles.Count;  i++)
			{
				MediaFile mediaFile = mediaFiles[i];
				if (mediaFile.VideoContents != null && mediaFile.VideoContents.Count > 0)
				{
					VideoFileContent vfc = mediaFile.VideoContents[0];

					if (bitratesFound.Contains(vfc.Bitrate))
					{
						// The decrement keeps the index on the element that moved into the removed
						// slot, so no file is skipped. The first file with a given bitrate is kept
						// and later ones are dropped. Files without video are always kept. A null
						// bitrate counts as a value, so only the first null-bitrate file survives.
						mediaFiles.RemoveAt(i--);
					}
					else
					{
						bitratesFound.Add(vfc.Bitrate);
					}
				}
			}
		}

		/// <inheritdoc />
		public IReadOnlyList<string> PublishableDataFiles { get; }

		// May have more than one
		protected List<string> publishableWebFiles = new List<string>();

		/// <inheritdoc />
		public IReadOnlyList<string> PublishableWebFiles { get { return this.publishableWebFiles; } }

		/// <summary>
		/// The audio files that should be used as a source for encoding operations.
		/// </summary>
		protected MediaFile? audioSource;
		/// <summary>
		/// True if this stream should be encoded.  False if this stream can be fast-pathed.
		/// </summary>
		protected Boolean encodeIsRequired;
		/// <summary>
		/// Whether or not this task has been initialized by a call to <see cref="Init()"/>.
		/// </summary>
		protected Boolean initialized;

		/// <summary>
		/// The Media Engine to use for the actual media encoding work.
		/// </summary>
		protected IMediaEngine mediaEngine;

		/// <summary>
		/// The task that encapsulates information about this packaging effort.
		/// </summary>
		protected MediaPackagerTask mediaPackagerTask;

		/// <summary>
		/// The stream that this task is packaging.
		/// </summary>
		protected MediaStream mediaStream;

		/// <summary>
		/// Client for logging operation time.
		/// </summary>
		protected IOperationLogClient operationLogger;

		/// <summary>
		/// The scratch space into which we should store our final local files.
		/// </summary>
		protected ScratchSpace outputScratch;

		/// <summary>
		/// Supervises remux tasks to maximize cache usage.
		/// </summary>
		protected PanrRemuxTaskRegistry panrRemuxTaskRegistry;

		/// <summary>
		/// The ProgressTracking Node that tracks the progress of the whole task.
		/// </summary>
		protected ProgressNode progressNode;
		/// <summary>
		/// The ProgressTracking Node that tracks the progress of the audio histogram stage.
		/// </summary>
		protected ProgressNode? progressAudioHist;
		/// <summary>
		/// The ProgressTracking Node that tracks the progress of the encode stage.
		/// </summary>
		protected ProgressNode? progressEncode;
		/// <summary>
		/// The ProgressTracking Node that tracks the progress of the remux stage.
		/// </summary>
		protected ProgressNode? progressRemux;

		/// <summary>
		/// The scratch space that the original source media is stored.
		/// </summary>
		protected ScratchSpace sourceScratch;
		/// <summary>
		/// The video files that should be used as a source for encoding operations.
		/// </summary>
		protected MediaFile? videoSource;

		/// <summary>
		/// Creates a new EditStreamCreationTask
		/// </summary>
		/// <param name="progressNodeBuilder">The node to build this task's progress tracking node.</param>
		/// <param name="mediaPackagerTask">The media packaging task.</param>
		/// <param name="mediaStream">The stream to package.</param>
		/// <param name="outputScratch">Where to store the output encoded media.</param>
		/// <param name="sourceScratch">Where to find the user's source files.</param>
		/// <param name="mediaEngine">The media engine to perform the actual encoding actions.</param>
		/// <param name="operationLogger">Client for logging operation progress.</param>
		/// <param name="panrRemuxTaskRegistry">The registry monitoring source .panr remuxes to reuse as much as possible.</param>
		public EditStreamCreationTask(
				IProgressNodeBuilder? progressNodeBuilder,
				MediaPackagerTask mediaPackagerTask, MediaStream mediaStream, ScratchSpace outputScratch, ScratchSpace sourceScratch,
				IMediaEngine mediaEngine, IOperationLogClient operationLogger,
				PanrRemuxTaskRegistry panrRemuxTaskRegistry)
		{
			ChkArg.IsNotNull(mediaPackagerTask, nameof(mediaPackagerTask));
			ChkArg.IsNotNull(mediaStream, nameof(mediaStream));
			ChkArg.IsNotNull(outputScratch, nameof(outputScratch));
			ChkArg.IsNotNull(sourceScratch, nameof(sourceScratch));
			ChkArg.IsNotNull(mediaEngine, nameof(mediaEngine));
			ChkArg.IsNotNull(operationLogger, nameof(operationLogger));
			ChkArg.IsNotNull(panrRemuxTaskRegistry, nameof(panrRemuxTaskRegistry));

			this.mediaPackagerTask = mediaPackagerTask;
			this.mediaStream = mediaStream;
			this.outputScratch = outputScratch;
			this.sourceScratch = sourceScratch;
			this.mediaEngine = mediaEngine;
			this.operationLogger = operationLogger;
			this.panrRemuxTaskRegistry = panrRemuxTaskRegistry;

			this.progressNode = progressNodeBuilder?.CreateNode(1) ?? new ProgressNode(1);
		}

		/// <inheritdoc />
		public void Init()
		{
			// Clearing before the child nodes are created lets a repeated Init rebuild the tree
			// instead of adding a second set of children.
			this.progressNode.ThreadUnsafeClear();
			this.audioSource = this.mediaStream.IsPrimary
				? MediaFile.GetHighestBitrateAudioMediaFile(this.mediaStream.MediaFiles, this.mediaStream.Id)
				: null;
			this.videoSource = MediaFile.GetHighestBitrateVideoMediaFile(this.mediaStream.MediaFiles, this.mediaStream.Id);
			// Encoding is needed if any single file cannot be fast-pathed. An empty file list
			// gives All() == true, so no encode node is created.
			this.encodeIsRequired = !this.mediaStream.MediaFiles.All(
				mf => FastPathHelper.CanBeFastPathed(mf, this.mediaPackagerTask.ViewerMediaQualityLevels, this.mediaStream.IsPrimary));
			// Only create the node if there's something to separate out
			this.progressAudioHist = this.audioSource == null ? null : this.progressNode.CreateNode(ProgressWeights.AudioHist);
			this.progressEncode = this.encodeIsRequired ? this.progressNode.CreateNode(ProgressWeights.Encode) : null;
			// The remux node is always created, unlike the audio and encode nodes, which exist
			// only when that stage will run.
			this.progressRemux = this.progressNode.CreateNode(ProgressWeights.Remux);
			this.initialized = true;
		}

		/// <inheritdoc />
		public IMediaPackagerSubtask Run()
		{
			// Init sets up the sources and progress nodes that both run paths read.
			ChkExpect.IsTrue(this.initialized, "This task was not initialized.");

			// Make sure our output directory exists
			Directory.CreateDirectory(Path.Combine(this.outputScratch.Path, this.mediaStream.SessionId.ToString()));

			if (this.mediaStream.IsPrimary)
			{
				RunPrimaryStream();
			}
			else
			{
				RunSecondaryStream();
			}

			// Return ourself for chaining
			return this;
		}

		/// <summary>
		/// Runs the actual encoding steps for a primary stream, including necessary histogram steps.
		/// </summary>
		protected void RunPrimaryStream()
		{
			List<Task> encodingTasks = new List<Task>();

			// Render preview
			encodingTasks.Add(Task.Run(RunPrimaryStreamRender));

			// Generate audio histogram
			if (this.audioSource != null)
			{
				encodingTasks.Add(Task.Run(RunPrimaryStreamAudioHist));
			}

			// Wait for all encoding tasks to finish
			Task.WaitAll(encodingTasks.ToArray());
		}

		/// <summary>
		/// Runs the audio histogram step in the encoding of a primary stream.
		/// </summary>
		protected void RunPrimaryStreamAudioHist()
		{
			ChkExpect.IsNotNull(this.audioSource, $"this.{nameof(this.audioSource)}");

			string srcHistFile = Path.Combine(this.sourceScratch.Path, this.mediaStream.SessionId.ToString(), $"{this.mediaStream.Id}.hist.dat");
			string destFile = Path.Combine(this.outputScratch.Path, this.mediaStream.SessionId.ToString(), $"{this.mediaStream.Id}.hist.dat");
			// A histogram already in the source scratch is copied rather than regenerated.
			// File.Copy without overwrite throws if the destination already exists, so a second
			// run into the same output scratch fails here.
			if (File.Exists(srcHistFile))
			{
				using (var log = this.operationLogger.BeginOperation(
					OperationType.CompositionLocalAudioHistFromFile,
					publicId: this.mediaStream.Id,
					expectedDurationSeconds: this.mediaStream.Duration.TotalSeconds))
				{
					// Dav'd source file, simple copy (instead of generating separately)
					File.Copy(srcHistFile, destFile);

					// We're done
					this.progressAudioHist !.CreateTracker().MarkAsComplete();
					log.SucceededAsync();
				}
			}
			else
			{
				using (var log = this.operationLogger.BeginOperation(
					OperationType.CompositionLocalAudioHistGenerated,
					publicId: this.mediaStream.Id,
					expectedDurationSeconds: this.mediaStream.Duration.TotalSeconds))
				{
					MediaFile srcFile = this.audioSource;
					if (srcFile.ContainerType == ContainerType.RAWSAMPLE)
					{
						// Panr sources are first remuxed through the shared registry. Blocking on
						// Result waits for a remux that another task may already have started.
						srcFile = this.panrRemuxTaskRegistry.GetRemuxTask(srcFile).Result;
					}

					new TaskFactory(TaskSchedulers.HeavyProcess.ConcurrentScheduler).StartNew(() =>
					{
						this.mediaEngine.CreateAudioHistogram(srcFile, destFile, this.progressAudioHist);
					}).ConfigureAwait(false).GetAwaiter().GetResult();

					// We're done
					log.SucceededAsync();
				}
			}

			// The histogram runs on a pool thread alongside the render, so adds to the shared list
			// are serialised.
			lock (this.publishableWebFiles)
			{
				this.publishableWebFiles.Add(destFile);
			}
		}

		/// <summary>
		/// Called during <see cref="RunPrimaryStream"/>, performs ffmpeg encoding.
		/// </summary>
		/// <param name="tempFolder">The folder to put the encoded files into.</param>
		/// <returns>The resulting list of encoded media files.</returns>
		protected List<MediaFile> EncodePrimaryStream(string tempFolder)
		{
			List<MediaFile> retval = new List<MediaFile>();

			// Make sure the directory exists
			Directory.CreateDirectory(Path.GetDirectoryName(tempFolder));

			// The encode node is split between the encode work (weight 1) and a detection step
			// (weight 0.02). That step is created but not advanced here.
			ProgressNode? progressEncodeSub = this.progressEncode?.CreateNode(1);
			// Signal that we're done with the encoding + not yet begun detection.
			this.progressEncode !.CreateTracker(ProgressWeights.DetectAfterEncode);

			// Do the actual encode of audio track and video track separately.
			EncodeQualityLevel? audioQualityLevel = null;
			// These sentinels stay at -1 and NaN when there is no audio or video source.
			Int32 audioSampleRateHz = -1;
			Double targetFramerate = Double.NaN;
			if (this.audioSource != null)
			{
				MediaFile audioSource = this.audioSource;
				if (audioSource.ContainerType == ContainerType.RAWSAMPLE)
				{
					audioSource = this.panrRemuxTaskRegistry.GetRemuxTask(audioSource).Result;
				}

				audioQualityLevel = new EncodeQualityLevel(this.mediaPackagerTask.EditMediaQualityLevels.AudioMaxBPS);
				// Only the first audio track sets the sample rate and channel count, so the source
				// must have at least one audio content or indexing throws.
				AudioFileContent firstAudioContent = audioSource.AudioContents[0];

				// Never re-encode audio to be above 44.1Hz or higher than input
				audioSampleRateHz = (Int32?)firstAudioContent.SampleRateHz ?? 44100;
				if (audioSampleRateHz > 88200)
				{
					audioSampleRateHz = 44100;
				}
				if (audioSampleRateHz > 48000)
				{
					audioSampleRateHz /= 2;
				}

				// Note, we're passing the input via pipe in order to work around FFmpeg bug with seeking on the last second of media
				var inputConfig = new MediaInputConfig(audioSource, pipeInput: true);
				var outputConfig = new AudioAacEncodeOutputConfig(
					destFile: Path.Combine(tempFolder, "primary.m4a"), targetBitrate: audioQualityLevel.Bitrate,
					outputChannelCount: firstAudioContent.ChannelCount, audioSampleRateHz,
					pipeOutput: false, encoderSettings: new AacEncoderSettings(Constants.AacMaxBitrateMultiple));
				// Audio uses the concurrent side of the heavy-process scheduler, so it may overlap
				// other concurrent work. Video below uses the exclusive side, so it runs alone
				// with respect to that scheduler pair.
				var encodeOutputs = new TaskFactory(TaskSchedulers.HeavyProcess.ConcurrentScheduler).StartNew(() =>
				{
					var (resultArgumentListErrors, audioFiles) = this.mediaEngine.ConvertToCanonical(
						mediaInput: inputConfig, mediaOutputConfigs: new[] { outputConfig },
						MediaDetectionOptions.Standard, progressEncodeSub?.CreateNode(1));
					return (resultArgumentListErrors, audioFiles);
				}).ConfigureAwait(false).GetAwaiter().GetResult().Item2;
				// Only one output config is passed, so any count other than one means the engine
				// output is unusable.
				ChkExpect.AreEqual(expected: 1, encodeOutputs.Count(),
					$"Expected exactly 1 audio output while re-encoding {audioSource.Location}");

				MediaFile encodedAudio = encodeOutputs.First();
				// Do post processing on the result
				ChkExpect.IsTrue(encodedAudio.HasAudio,
					$"Invalid media file after re-encoding audio from file {audioSource.Location}");
				retval.Add(encodedAudio);
			}

			if (this.videoSource != null)
			{
				MediaFile videoSource = this.videoSource;
				if (videoSource.ContainerType == ContainerType.RAWSAMPLE)
				{
					videoSource = this.panrRemuxTaskRegistry.GetRemuxTask(videoSource).Result;
				}

				VideoFileContent videoContent = videoSource.VideoContents[0];
				ChkExpect.IsNotNull(videoContent, "vfc");
				ChkExpect.IsNotNull(videoContent.Width, $"vfc.{nameof(videoContent.Width)}");
				ChkExpect.IsNotNull(videoContent.Height, $"vfc.{nameof(videoContent.Height)}");

				// The source area is clamped into the configured pixel range before fitting. For
				// example, 1920x1080 gives 2073600 pixels, which is then raised to the minimum or
				// lowered to the maximum as needed. The multiplication is Int32 and assumes the
				// area fits.
				Int32 videoMaxPixels = videoContent.Height!.Value * videoContent.Width!.Value;
				videoMaxPixels = Math.Max(videoMaxPixels, this.mediaPackagerTask.EditMediaQualityLevels.PrimaryVideoMinPixels);
				videoMaxPixels = Math.Min(videoMaxPixels, this.mediaPackagerTask.EditMediaQualityLevels.PrimaryVideoMaxPixels);
				// The aspect ratio is kept within the area limit, then both sides are made even,
				// as H.264 with subsampled chroma expects. Letterboxing fills any gap.
				Size targetVideoSize = new Size(videoContent.Width!.Value, videoContent.Height!.Value)
					.EnforceMaximumArea(videoMaxPixels) // Find max size that fits in pixels
					.ToMultipleOf(2, 2); // Round to multiple of 2

				// HTML5 endpoint requires that if there's an odd framerate, we make sure to integral gop align it.
				targetFramerate = BitrateUtil.CalculateTargetFrameRate(videoContent.Framerate ?? 30.0, this.mediaPackagerTask.EditMediaQualityLevels.PrimaryVideoMinFramerate, this.mediaPackagerTask.EditMediaQualityLevels.PrimaryVideoMaxFramerate);

				var inputConfig = new MediaInputConfig(videoSource, pipeInput: false);
				var outputConfig = new VideoH264EncodeOutputConfig(
					outputFilePath: Path.Combine(tempFolder, "primary.m4v"), targetBitrate: this.mediaPackagerTask.EditMediaQualityLevels.PrimaryVideoMaxBPS,
					resolution: new System.Drawing.Size(targetVideoSize.Width, targetVideoSize.Height), resizeMode: ResizeMode.AddLetterboxes, gopDuration: SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264GopDuration, framerate: targetFramerate,
					encoderSettings: new H264EncoderSettings(true, true, SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264MaxBitrateMultiple));
				var encodeOutputs = new TaskFactory(TaskSchedulers.HeavyProcess.ExclusiveScheduler).StartNew(() =>
				{
					var (resultArgumentListErrors, videoFiles) = this.mediaEngine.ConvertToCanonical(
						mediaInput: inputConfig, mediaOutputConfigs: new[] { outputConfig },
						MediaDetectionOptions.Standard, progressEncodeSub?.CreateNode(10));
					return (resultArgumentListErrors, videoFiles);
				}).ConfigureAwait(false).GetAwaiter().GetResult().Item2;
				ChkExpect.AreEqual(expected: 1, encodeOutputs.Count(),
					$"Expected exactly 1 video output while re-encoding {videoSource.Location}");

				MediaFile encodedVideo = encodeOutputs.First();
				// Do post processing on the result
				ChkExpect.IsTrue(encodedVideo.HasVideo,
					$"Invalid media file after re-encoding video from file {videoSource.Location}");
				retval.Add(encodedVideo);
			}

			return retval;
		}

		/// <summary>
		/// Called during <see cref="RunSecondaryStream"/>, performs ffmpeg encoding.
		/// </summary>
		/// <param name="tempFolder">The folder to put the encoded files into.</param>
		/// <param name="multiBitrate">True if this stream should be encoded to multiple bitrates.</param>
		/// <returns>The resulting list of encoded media files.</returns>
		protected List<MediaFile> EncodeSecondaryStream(string tempFolder, Boolean multiBitrate)
		{
			List<MediaFile> retval = new List<MediaFile>();

			// Unlike the primary path, the folder itself is created here, not just its parent.
			Directory.CreateDirectory(tempFolder);
			ProgressNode? progressEncodeSub = this.progressEncode?.CreateNode(1);
			// Signal we've hit the detect/finishO.
			this.progressEncode !.CreateNode(ProgressWeights.DetectAfterEncode);

			List<VideoQualityLevel>? videoQualityLevels = null;
			Double targetFramerate = Double.NaN;
			if (this.videoSource != null)
			{
				MediaFile videoSource = this.videoSource;
				if (videoSource.ContainerType == ContainerType.RAWSAMPLE)
				{
					videoSource = this.panrRemuxTaskRegistry.GetRemuxTask(videoSource).Result;
				}

				// Make sure the bitrates aren't too high
				VideoFileContent videoContent = videoSource.VideoContents[0];

				ChkExpect.IsNotNull(videoContent, "vfc");
				ChkExpect.IsNotNull(videoContent.Width, $"vfc.{nameof(videoContent.Width)}");
				ChkExpect.IsNotNull(videoContent.Height, $"vfc.{nameof(videoContent.Height)}");

				// The framerate defaults to 30 when unknown and is bounded by the viewer secondary
				// limits.
				targetFramerate = BitrateUtil.CalculateTargetFrameRate(videoContent.Framerate ?? 30.0, this.mediaPackagerTask.ViewerMediaQualityLevels.SecondaryVideoMinFramerate, this.mediaPackagerTask.ViewerMediaQualityLevels.SecondaryVideoMaxFramerate);
				if (multiBitrate)
				{
					BitrateUtil.CalculateVideoMBRSettings(videoContent.Width ?? 0, videoContent.Height ?? 0,
						pixelAspectRatioX: 1, pixelAspectRatioY: 1, recommendedBitrate: (Int32)(videoContent.Bitrate + 0.5 ?? this.mediaPackagerTask.ViewerMediaQualityLevels.SecondaryVideoMaxBPS),
						this.mediaPackagerTask.ViewerMediaQualityLevels, StreamQualityLevelType.AbrMid, targetFramerate, out videoQualityLevels);
				}
				else
				{
					// This is a single output at the secondary maximum bitrate, sized by the same
					// clamped pixel area as the primary encode.
					Int32 maxPixels = videoContent.Height!.Value * videoContent.Width!.Value;
					maxPixels = Math.Max(maxPixels, this.mediaPackagerTask.EditMediaQualityLevels.PrimaryVideoMinPixels);
					maxPixels = Math.Min(maxPixels, this.mediaPackagerTask.EditMediaQualityLevels.PrimaryVideoMaxPixels);

					videoQualityLevels = new List<VideoQualityLevel> { new VideoQualityLevel(this.mediaPackagerTask.ViewerMediaQualityLevels.SecondaryVideoMaxBPS, maxPixels) };
				}

				var inputConfig = new MediaInputConfig(videoSource, pipeInput: false);
				var outputConfigs = new List<IMediaOutputConfig>();
				foreach (var qualityLevel in videoQualityLevels)
				{
					// Each quality level gets its own size from its pixel count. The file name
					// includes the bitrate, so two levels with equal bitrates would target the
					// same file.
					Size targetVideoSize = new Size(videoContent.Width!.Value, videoContent.Height!.Value)
						.EnforceMaximumArea((Int64)qualityLevel.PixelCount) // Find max size that fits in pixels
						.ToMultipleOf(2, 2); // Round to multiple of 2
					outputConfigs.Add(new VideoH264EncodeOutputConfig(
						outputFilePath: Path.Combine(tempFolder, $"secondary.{qualityLevel.Bitrate}.m4v"), targetBitrate: qualityLevel.Bitrate,
						resolution: new System.Drawing.Size(targetVideoSize.Width, targetVideoSize.Height), resizeMode: ResizeMode.AddLetterboxes, gopDuration: SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264GopDuration, framerate: targetFramerate,
						encoderSettings: new H264EncoderSettings(true, true, SettingsProvider<Talmevel.Media.Properties.Settings>.Default.H264MaxBitrateMultiple)));
				}
				var encodeOutputs = new TaskFactory(TaskSchedulers.HeavyProcess.ExclusiveScheduler).StartNew(() =>
				{
					var (resultArgumentListErrors, videoFiles) = this.mediaEngine.ConvertToCanonical(
						mediaInput: inputConfig, mediaOutputConfigs: outputConfigs,
						MediaDetectionOptions.Standard, progressEncodeSub?.CreateNode(10));
					return (resultArgumentListErrors, videoFiles);
				}).ConfigureAwait(false).GetAwaiter().GetResult().Item2.ToList();
				// One file is expected per quality level. ToList above allows the count to be
				// taken more than once without enumerating the result again.
				ChkExpect.AreEqual(expected: outputConfigs.Count, encodeOutputs.Count(),
					$"Expected {outputConfigs.Count} video files, found {encodeOutputs.Count()}, after re-encoding the input {videoSource.Location}");

				// Do post processing on the result
				foreach (var encodedVideo in encodeOutputs)
				{
					// Every output is checked, not just the first, because each bitrate is a
					// separate deliverable.
					ChkExpect.IsTrue(encodedVideo.HasVideo,
						$"Invalid media file after re-encoding video from file {videoSource.Location} to {encodedVideo.Location}");
				}
				// Create the MediaFiles
				retval.AddRange(encodeOutputs);
			}

			return retval;
		}
	}
}

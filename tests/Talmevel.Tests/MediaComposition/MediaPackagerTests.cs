/*
 * Runs the stream packager on a recording whose AAC data is damaged by flipping bytes. It checks
 * that the packager sanitizes and detects the file, builds the edit stream and its audio
 * histogram, and makes thumbnails. ComponentFactory supplies the edit stream subtask and puts the
 * corruption sanitizer after detection. The packager gets this factory, the task, two scratch
 * spaces, a content store and the engine, and Init is called before Run. A second test checks that
 * the PANR remux registry keeps a source whose remux failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Talmevel.Common.Media;
using Talmevel.Log.Operation;
using Talmevel.Media;
using Talmevel.Media.Composition;
using Talmevel.Media.Composition.MediaPackaging;
using Talmevel.Media.Thumbnailing;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Tests.Media;
using Xunit;
using ActivityAction = Talmevel.Data.Core.Models.ActivityAction;
using EventTargetType = Talmevel.Data.EventTargetType;

namespace Talmevel.Tests.MediaComposition
{
    public class MediaPackagerTests
    {
        /// <summary>
        /// What the packaging worker hands the stream packager: the edit stream subtask, and the corruption sanitizer to
        /// run once the files are detected.
        /// </summary>
        private class ComponentFactory : IMediaPackagerComponentFactory
        {
            /// <summary>
            /// Passes every argument straight through, so the packager runs the real
            /// EditStreamCreationTask.
            /// </summary>
            public IMediaPackagerSubtask CreateEditStreamSubtask(IProgressNodeBuilder progressNodeBuilder, MediaPackagerTask mediaPackagerTask, MediaStream mediaStream, ScratchSpace outputScratch, ScratchSpace sourceScratch, IMediaEngine mediaEngine, IOperationLogClient operationLogger, PanrRemuxTaskRegistry panrRemuxTaskRegistry)
            {
                return new EditStreamCreationTask(progressNodeBuilder, mediaPackagerTask, mediaStream, outputScratch, sourceScratch, mediaEngine, operationLogger, panrRemuxTaskRegistry);
            }

            /// <summary>
            /// Empty, so no sanitizer runs before detection.
            /// </summary>
            public List<SanitizerType> PreDetectionSanitizers { get; } = new List<SanitizerType>();

            public List<SanitizerType> PostDetectionSanitizers { get; } = new List<SanitizerType> { SanitizerType.CorruptionSanitizer };
        }

        [Fact]
        public void StreamPackager_SanitizesDetectsAndRendersTheEditStream_WithHistogramAndThumbnails()
        {
            Guid sessionId = Guid.NewGuid(), streamId = Guid.NewGuid();
            using (var sourceScratch = new ScratchSpace())
            using (var outputScratch = new ScratchSpace())
            {
                // The primary stream's recording, its AAC audio damaged a little way in.
                var streamFolder = Directory.CreateDirectory(sourceScratch.GetFullPath(sessionId.ToString())).FullName;
                TestMedia.Ffmpeg(streamFolder, "-f lavfi -i testsrc=size=160x120:rate=15 -f lavfi -i sine=sample_rate=44100 -t 2 -c:v libx264 -preset ultrafast -g 15 -pix_fmt yuv420p -c:a aac -b:a 64k -shortest "
                    + $"{streamId}.primary.mp4");
                var recording = Path.Combine(streamFolder, $"{streamId}.primary.mp4");
                var bytes = File.ReadAllBytes(recording);
                // Finds the first "mdat" in the bytes read as ASCII, to locate the media data box.
                int data = System.Text.Encoding.ASCII.GetString(bytes).IndexOf("mdat");
                // XORs every seventh byte from 4000 to 9000 bytes past the box name, so the box
                // name itself stays intact.
                for (int i = data + 4000; i < data + 9000; i += 7)
                {
                    bytes[i] ^= 0x5a;
                }
                File.WriteAllBytes(recording, bytes);

                // MediaFiles starts empty; the packager fills it with what it detects.
                var stream = new MediaStream { Id = streamId, SessionId = sessionId, Name = "PRIMARY", StreamType = StreamType.Primary, MediaFiles = new List<MediaFile>() };
                // The edit and viewer levels are the same, and the pixel cap equals the source's
                // 160x120, so the edit video keeps its width of 160.
                var levels = new MediaQualityLevels { AudioMaxBPS = 64000, PrimaryVideoMaxBPS = 300000, PrimaryVideoMinPixels = 1, PrimaryVideoMaxPixels = 160 * 120, PrimaryVideoMinFramerate = 10, PrimaryVideoMaxFramerate = 30 };
                // Its one event target asks for a primary-video thumbnail every second, written to
                // a thumbs folder.
                var task = new MediaPackagerTask
                {
                    SessionPublicID = sessionId, EditStreamType = MediaFileType.mp4, EditMediaQualityLevels = levels, ViewerMediaQualityLevels = levels,
                    MediaStreams = new[] { stream }, SingleThreaded = true, ThumbnailImageQuality = 0.8, UseCompositionTimelineMathV2 = true,
                    EventTargets = new[] { new PackagerEventTarget { Type = EventTargetType.PrimaryVideoFile, StreamID = streamId, ThumbnailInterval = TimeSpan.FromSeconds(1), ThumbFolder = "thumbs" } },
                };
                IMediaEngine engine = new MediaEngine(FfmpegConfig.Default);
                var store = ContentStoreArguments.CreateFromRootPath(1, Path.Combine(outputScratch.Path, "store"), PreferredContentStoreType.UNC);
                var actions = new List<ActivityAction>();
                var progress = new ProgressNode(1);
                // Each action reported through the callback is collected; the test expects none.
                var packager = new MediaStreamSubPackager(progress, new ComponentFactory(), task, stream, streamFolder, Path.Combine(outputScratch.Path, "out"), sourceScratch, outputScratch, store,
                    engine, new NullOperationLogClient(), new PanrRemuxTaskRegistry(engine, default, false), (action, message) => actions.Add(action), new Thumbnailer(FfmpegConfig.Default));

                packager.Init();
                packager.Run();

                // The detected recording was replaced by its repair from the transcode cache.
                Assert.True(stream.IsValid);
                var repaired = Assert.Single(stream.MediaFiles);
                Assert.EndsWith("_sanitized.mp4", repaired.Location);
                Assert.Contains("transcodecache", repaired.Location);
                Assert.True(repaired.HasAudio && repaired.HasVideo);
                // Checked to whole seconds: the repaired file still lasts 2 s.
                Assert.Equal(2, repaired.GetLongestTrackDuration().TotalSeconds, 0);

                // The edit stream (audio and video encoded to the edit levels, then joined) and the audio histogram.
                Assert.True(File.Exists(Path.Combine(outputScratch.Path, "edit", streamId.ToString(), "primary.m4a")));
                var edit = packager.EditStreamCreationSubtask.PublishableWebFiles;
                var editFile = Assert.Single(edit, f => f.EndsWith($"{streamId}.EDIT.mp4"));
                var editMedia = engine.DetectMediaFile(editFile, null);
                Assert.True(editMedia.HasAudio && editMedia.HasVideo);
                Assert.Equal(160, editMedia.VideoContents[0].Width);
                // At one byte per 100 ms bin, up to 2 s of audio gives about 20 bytes, and 15 to
                // 21 is accepted.
                Assert.InRange(new FileInfo(Assert.Single(edit, f => f.EndsWith($"{streamId}.hist.dat"))).Length, 15, 21);

                // One thumbnail a second from the video.
                Assert.InRange(packager.ThumbnailerSubtask.PublishableWebFiles.Count(f => f.EndsWith(".jpg")), 2, 3);
                Assert.Empty(actions);
                // The progress must reach 1 to two decimals.
                Assert.Equal(1.0, progress.Progress, 2);
            }
        }

        [Fact]
        public void PanrRemuxRegistry_KeepsTheSourceOfARemuxThatFailed()
        {
            // The source is 4096 zero bytes in a file with the .panrv extension.
            var panr = Path.Combine(TestMedia.NewFolder(), "recording.panrv");
            File.WriteAllBytes(panr, new byte[4096]);
            // The last argument is true here and false in the packaging test.
            var registry = new PanrRemuxTaskRegistry(new MediaEngine(FfmpegConfig.Default), default, true);
            // Described as a RAWSAMPLE container with one video content, which is what
            // GetRemuxTask is given.
            var source = new MediaFile { Location = panr, ContainerType = ContainerType.RAWSAMPLE, VideoContents = new List<VideoFileContent> { new VideoFileContent() } };

            // Reading Result blocks on the task and rethrows its failure inside an
            // AggregateException, which is why ThrowsAny is used.
            Assert.ThrowsAny<Exception>(() => registry.GetRemuxTask(source).Result);

            // After the failed remux no source is reported as deleted, and the file is still on
            // disk.
            Assert.Empty(registry.TryDeleteAllRemuxSources());
            Assert.True(File.Exists(panr));
        }
    }
}

/*
 * Exercises the media sanitization path end to end, using real media that ffmpeg generates into a
 * fresh test folder. The first test gets sanitizers from a factory bound to a file-system content
 * store and damages an AAC file. It then checks that the corruption sanitizer flags the file,
 * repairs it, and maps the repaired name back to the original. It also checks that a copy is kept
 * which serves a second run after the source is deleted. The other two tests run a whole encoder
 * task through the task sanitizer and check detected media, frame-rate raising, segment pruning,
 * secondary streams, and that the input task is left as it was.
 */
using System;
using System.IO;
using System.Linq;
using Talmevel.Common.Media;
using Talmevel.Encoder;
using Talmevel.Media;
using Talmevel.Media.Composition;
using Talmevel.Media.Composition.Sanitization;
using Talmevel.Server.Services;
using Talmevel.Shared;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Talmevel.Shared.Types;
using Talmevel.Storage.ContentStore.Common;
using Talmevel.Storage.Scratch;
using Talmevel.Tasks.Common;
using Talmevel.Tests.Media;
using Xunit;

namespace Talmevel.Tests.MediaComposition
{
    public class SanitizerTests
    {
        [Fact]
        public void CorruptionSanitizer_RepairsDamagedAac_AndCachesTheRepairInTheContentStore()
        {
            var folder = TestMedia.NewFolder();
            Guid sessionId = Guid.NewGuid(), streamId = Guid.NewGuid();
            // The store is rooted in the test folder's store subfolder, which is where the cached
            // repair is searched for further down.
            var store = ContentStoreArguments.CreateFromRootPath(1, Path.Combine(folder, "store"), PreferredContentStoreType.UNC);
            var factory = new SanitizerFactory(FfmpegConfig.Default);
            // Checks the factory's type mapping: the Ism type yields an IsmSanitizer, and the
            // corruption type yields the CorruptionSanitizer the rest of the test uses.
            Assert.IsType<IsmSanitizer>(factory.CreateSanitizer(SanitizerType.Ism, store, sessionId));
            var sanitizer = Assert.IsType<CorruptionSanitizer>(factory.CreateSanitizer(SanitizerType.CorruptionSanitizer, store, sessionId));

            // An AAC file whose audio data is overwritten a little way in.
            var damaged = Path.Combine(folder, $"{streamId}.AUDIO.m4a");
            // A 2-second 44.1 kHz sine tone encoded as 64 kbit/s AAC; the stream id and .AUDIO
            // suffix in the name are what the original-filename checks below expect back.
            TestMedia.Ffmpeg(folder, $"-f lavfi -i sine=sample_rate=44100 -t 2 -c:a aac -b:a 64k {streamId}.AUDIO.m4a");
            var bytes = File.ReadAllBytes(damaged);
            // A fixed seed of 1 makes the damage identical on every run.
            var random = new Random(1);
            // Decoding the whole file as ASCII keeps one char per byte, so the char index of the
            // first mdat tag is also its byte offset.
            int data = System.Text.Encoding.ASCII.GetString(bytes).IndexOf("mdat");
            // Overwrites every 7th byte from 2000 up to 6000 bytes past the tag, 572 bytes in all,
            // so the damage falls in the encoded data rather than on the tag itself.
            for (int i = data + 2000; i < data + 6000; i += 7)
            {
                bytes[i] = (byte)random.Next(256);
            }
            File.WriteAllBytes(damaged, bytes);

            IMediaEngine engine = new MediaEngine(FfmpegConfig.Default);
            // A known-good file must not be flagged, which shows IsTranscodeNeeded discriminates
            // rather than always answering true.
            Assert.False(sanitizer.IsTranscodeNeeded(engine.DetectMediaFile(TestMedia.AudioVideo, null)));
            var source = engine.DetectMediaFile(damaged, null);
            Assert.True(sanitizer.IsTranscodeNeeded(source));

            MediaFile repaired;
            using (var scratch = new ScratchSpace())
            {
                // The repair must succeed, keep an audio stream, and produce a result that no
                // longer counts as needing a transcode, so a rerun would not repeat the work.
                Assert.True(sanitizer.PerformTranscode(null, scratch, source, out repaired).OperationSucceeded);
                Assert.True(repaired.HasAudio);
                Assert.False(sanitizer.IsTranscodeNeeded(repaired));
                // The repaired name must map back to the damaged file's name both through the
                // sanitizer and through the storage behavior that recognises the repaired
                // location; Single fails if no behavior, or more than one, claims it.
                Assert.Equal(Path.GetFileName(damaged), sanitizer.ComposeOriginalFilename(repaired));
                Assert.Equal(Path.GetFileName(damaged), factory.GetAllStorageBehaviors().Single(b => b.IsSanitizedFile(repaired.Location)).SanitizedFileToOriginal(Path.GetFileName(repaired.Location)));
            }
            // The repair is kept in the session's transcode cache, where a later run takes it from.
            var kept = Assert.Single(Directory.GetFiles(Path.Combine(folder, "store"), "*_sanitized.m4a", SearchOption.AllDirectories));
            // The path check ignores case and ties the cached copy to this session id and to the
            // repaired file's name.
            Assert.EndsWith(Path.Combine(sessionId.ToString(), "transcodecache", Path.GetFileName(repaired.Location)), kept, StringComparison.OrdinalIgnoreCase);
            // With the damaged input gone, the second run can only succeed by reusing the cached
            // repair; the same source MediaFile as before is passed in.
            File.Delete(damaged);
            using (var scratch = new ScratchSpace())
            {
                Assert.True(sanitizer.PerformTranscode(null, scratch, source, out MediaFile cached).OperationSucceeded);
                // Equal first-audio durations show the second run returned the same repaired
                // media.
                Assert.Equal(repaired.AudioContents[0].Duration, cached.AudioContents[0].Duration);
            }
        }

        [Fact]
        public void SanitizedTask_DetectsItsMedia_AndRaisesAnOddPrimaryFrameRateToTheConfiguredMinimum()
        {
            var folder = TestMedia.NewFolder();
            Guid sessionId = Guid.NewGuid(), streamId = Guid.NewGuid();
            // Video at 7.5 frames per second, below the minimum of 10 set in the quality levels
            // further down, muxed with AAC audio into a 2-second file.
            TestMedia.Ffmpeg(folder, $"-f lavfi -i testsrc=size=160x120:rate=7.5 -f lavfi -i sine=sample_rate=22050 -t 2 -c:v libx264 -preset ultrafast -pix_fmt yuv420p -c:a aac -shortest {streamId}.AUDIO.mp4");
            var file = Path.Combine(folder, $"{streamId}.AUDIO.mp4");
            // The task starts with no media files, and its one timeline element points both audio
            // and video at the same file; fps of -1 is the value the sanitizer must replace.
            var task = new EncoderTask
            {
                TaskType = TaskTypeIds.PodcastEncode,
                ContentStoreArguments = new System.Collections.Generic.Dictionary<Guid, ContentStoreArgumentsWithoutPassword> { [sessionId] = ContentStoreArguments.CreateFromRootPath(1, folder, PreferredContentStoreType.UNC) },
                MediaFiles = new MediaFile[0],
                MediaQualityLevels = new MediaQualityLevels { PrimaryVideoMinFramerate = 10, PrimaryVideoMaxFramerate = 30 },
                VideoPodcastSettings = new VideoPodcastSettings { type = VideoPodcastType.PrimaryOnly, fps = -1 },
                TimelineElements = new[]
                {
                    new TimelineElement { SessionPublicID = sessionId, StreamPublicID = streamId, FilenameAudio = file, FilenameVideo = file,
                        Segments = new[] { new DeprecatedSegment { Start = 0, End = 1.5, StreamPublicID = streamId }, new DeprecatedSegment { Start = 1.5, End = 1.5, StreamPublicID = streamId } } },
                },
            };

            EncoderTask sanitized;
            using (var scratch = new ScratchSpace())
            {
                // The scratch space is disposed before any assertion, so everything checked must
                // already be on the returned task.
                sanitized = EncoderTaskSanitizer.CreateSanitizedTask(new MediaEngine(FfmpegConfig.Default), task, null, scratch);
            }

            // The unset fps of -1 comes out as 10, the PrimaryVideoMinFramerate, because the
            // detected 7.5 fps lies below that minimum.
            Assert.Equal(10, sanitized.VideoPodcastSettings.fps);
            var element = Assert.Single(sanitized.TimelineElements);
            // The detected media still report the file's real 7.5 fps, compared to 2 decimal
            // places; only the podcast setting is raised.
            Assert.Equal(7.5, element.FileVideo.VideoContents[0].Framerate.Value, 2);
            // The detected audio file is also added to the task's MediaFiles list, which started
            // empty.
            Assert.Contains(element.FileAudio, sanitized.MediaFiles);
            // The zero-length segment is dropped.
            Assert.Single(element.Segments);
            // The input task still holds -1, so CreateSanitizedTask returns a changed task and
            // leaves its argument as it was.
            Assert.Equal(-1, task.VideoPodcastSettings.fps);
        }

        [Fact]
        public void SanitizedPipTask_KeepsItsSecondaryStream()
        {
            var folder = TestMedia.NewFolder();
            Guid sessionId = Guid.NewGuid(), streamId = Guid.NewGuid(), secondaryId = Guid.NewGuid();
            var file = Path.Combine(folder, $"{streamId}.AUDIO.mp4");
            // The primary file is a copy of the shared audio-video sample; the secondary is that
            // sample's video stream copied without audio (-an, -c copy) under a SCREEN name.
            File.Copy(TestMedia.AudioVideo, file);
            TestMedia.Ffmpeg(folder, $"-i {TestMedia.AudioVideo} -an -c copy {secondaryId}.SCREEN.mp4");
            var task = new EncoderTask
            {
                TaskType = TaskTypeIds.PodcastEncode,
                ContentStoreArguments = new System.Collections.Generic.Dictionary<Guid, ContentStoreArgumentsWithoutPassword> { [sessionId] = ContentStoreArguments.CreateFromRootPath(1, folder, PreferredContentStoreType.UNC) },
                MediaFiles = new MediaFile[0],
                MediaQualityLevels = new MediaQualityLevels(),
                VideoPodcastSettings = new VideoPodcastSettings { type = VideoPodcastType.PIP, fps = 15 },
                TimelineElements = new[]
                {
                    new TimelineElement { SessionPublicID = sessionId, StreamPublicID = streamId, FilenameAudio = file, FilenameVideo = file,
                        Segments = new[] { new DeprecatedSegment { Start = 0, End = 2, StreamPublicID = streamId } },
                        SecondaryStreams = new[] { new SecondaryVideoStream { PublicID = secondaryId, Filename = Path.Combine(folder, $"{secondaryId}.SCREEN.mp4") } } },
                },
            };

            EncoderTask sanitized;
            using (var scratch = new ScratchSpace())
            {
                sanitized = EncoderTaskSanitizer.CreateSanitizedTask(new MediaEngine(FfmpegConfig.Default), task, null, scratch);
            }

            // Exactly one element with exactly one secondary stream must come out, still carrying
            // its id and with detected media that contain video.
            var secondary = Assert.Single(Assert.Single(sanitized.TimelineElements).SecondaryStreams);
            Assert.Equal(secondaryId, secondary.PublicID);
            Assert.True(secondary.FileVideo.HasVideo);
        }
    }
}

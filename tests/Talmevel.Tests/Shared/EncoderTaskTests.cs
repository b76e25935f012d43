/*
 * Checks how an encoder task picks media files: only valid files count, and primary stream files
 * are ordered by bitrate. Each primary file is listed once however many timeline elements use it,
 * and secondary files are found through the timeline's secondary streams. MakeLocal must link a
 * secondary stream to its file under a base folder. A helper builds MediaFile values whose
 * location starts with the stream id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Media;
using Talmevel.Server.Services;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Xunit;

namespace Talmevel.Tests.Shared
{
    public class EncoderTaskTests
    {
        /// <summary>
        /// Names the file "&lt;stream id&gt;.&lt;name&gt;", which is how these tests tie a file to
        /// its stream; a null bitrate gives an empty content list rather than an entry without a
        /// bitrate.
        /// </summary>
        private static MediaFile File(Guid stream, string name, double? videoBitrate, double? audioBitrate, DetectionResult result = DetectionResult.Valid)
        {
            return new MediaFile(stream + "." + name)
            {
                DetectionResult = result,
                VideoContents = videoBitrate.HasValue ? new List<VideoFileContent> { new VideoFileContent { Bitrate = videoBitrate } } : new List<VideoFileContent>(),
                AudioContents = audioBitrate.HasValue ? new List<AudioFileContent> { new AudioFileContent { Bitrate = audioBitrate } } : new List<AudioFileContent>(),
            };
        }

        [Fact]
        public void EncoderTask_SelectsValidFiles_OrdersPrimariesByBitrate_AndFindsSecondaries()
        {
            Guid primary = Guid.NewGuid(), secondary = Guid.NewGuid();
            MediaFile high = File(primary, "high.mp4", 1500000, 128000), low = File(primary, "low.mp4", 500000, 64000);
            MediaFile broken = File(Guid.NewGuid(), "broken.mp4", null, null, DetectionResult.Invalid), screen = File(secondary, "screen.mp4", 800000, null);
            var screenStream = new SecondaryVideoStream { Filename = screen.Location };
            var slides = new SecondaryVideoStream { ContainsSlides = true };
            var task = new EncoderTask
            {
                MediaFiles = new[] { high, broken, screen, low },
                TimelineElements = new[]
                {
                    new TimelineElement { StreamPublicID = primary, FilenameVideo = high.Location, FilenameAudio = low.Location, SecondaryStreams = new[] { screenStream, slides } },
                },
            };

            // With no stream id every valid file is returned in input order: broken drops out,
            // leaving high, screen, low.
            Assert.Equal(new[] { high, screen, low }, task.GetValidMediaFiles(null));
            // For the primary stream, video bitrates of 500000 and 1500000 sort ascending to low
            // then high, and audio bitrates of 64000 and 128000 give the same order.
            Assert.Equal(new[] { low, high }, task.GetOrderedVideoMediaFiles(primary));
            Assert.Equal(new[] { low, high }, task.GetOrderedAudioMediaFiles(primary));
            // The order follows the timeline element, FilenameVideo (high) before FilenameAudio
            // (low), not the bitrate.
            Assert.Equal(new[] { high, low }, task.GetUniquePrimaryStreamMediaFiles());
            // Only screen is named by a secondary stream; the slides stream has no file name, so
            // it adds no file.
            Assert.Equal(new[] { screen }, task.GetSecondaryStreamMediaFiles());
            // GetSecondaries returns the stream objects themselves, the slides stream included.
            Assert.Equal(new[] { screenStream, slides }, task.GetSecondaries());
        }

        [Fact]
        public void EncoderTask_GetValidMediaFiles_ForAStream_LeavesOutItsInvalidFiles()
        {
            Guid primary = Guid.NewGuid();
            MediaFile good = File(primary, "good.mp4", 1500000, 128000), broken = File(primary, "broken.mp4", null, null, DetectionResult.Invalid);
            var task = new EncoderTask { MediaFiles = new[] { good, broken } };

            // For a given stream, the invalid file is left out even though its name carries the
            // stream's id.
            Assert.Equal(new[] { good }, task.GetValidMediaFiles(primary));
        }

        [Fact]
        public void EncoderTask_ListsAStreamOnce_WhenSeveralTimelineElementsUseIt()
        {
            Guid primary = Guid.NewGuid();
            MediaFile high = File(primary, "high.mp4", 1500000, 128000), low = File(primary, "low.mp4", 500000, 64000);
            var task = new EncoderTask
            {
                MediaFiles = new[] { high, low },
                TimelineElements = new[]
                {
                    new TimelineElement { StreamPublicID = primary, FilenameVideo = high.Location, FilenameAudio = low.Location },
                    new TimelineElement { StreamPublicID = primary, FilenameVideo = high.Location, FilenameAudio = low.Location },
                    new TimelineElement { StreamPublicID = primary, FilenameVideo = high.Location },
                },
            };

            // The three elements name high and low five times between them, yet each file comes
            // once, in first-seen order.
            Assert.Equal(new[] { high, low }, task.GetUniquePrimaryStreamMediaFiles());
        }

        [Fact]
        public void EncoderTask_MakeLocal_FindsASecondaryFileUnderTheBasePath()
        {
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            MediaFile screen = File(Guid.NewGuid(), "screen.mp4", 800000, null);
            // The file is written empty; only its name under the folder is needed.
            System.IO.File.WriteAllText(System.IO.Path.Combine(folder, screen.Location), "");
            var screenStream = new SecondaryVideoStream { Filename = screen.Location };
            var task = new EncoderTask
            {
                MediaFiles = new[] { screen },
                TimelineElements = new[] { new TimelineElement { SecondaryStreams = new[] { screenStream } } },
            };

            // The folder is deleted before the assertion, so MakeLocal must already have set the
            // link.
            task.MakeLocal(folder, EncoderTask.CopySessionFilter.AllBitrates, EncoderTask.CopySessionFilter.AllBitrates);
            System.IO.Directory.Delete(folder, true);

            // The link must be the same MediaFile instance, not a copy.
            Assert.Same(screen, screenStream.FileVideo);
        }
    }
}

/*
 * Exercises shared helpers with fixed inputs and expected outputs: object keys and file names,
 * file-type mapping and descriptions, serializer round trips and character stripping,
 * MediaException through BinaryFormatter, weighted progress reporting, validation, URL and codec
 * parsing, retry, time conversion and old-file cleanup. Most tests are pure. The progress test
 * waits on a background notifier, and the cleanup test works in a fresh temp folder that it
 * deletes afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Talmevel.Common.Email;
using Talmevel.Common.Helpers;
using Talmevel.Common.Media;
using Talmevel.Shared;
using Talmevel.Shared.DescriptiveEnum;
using Talmevel.Shared.Helpers;
using Talmevel.Shared.Locations;
using Talmevel.Shared.Media;
using Talmevel.Shared.Media.ProgressTracking;
using Talmevel.Shared.ObjectModel.V1.Sessions.Streams.Media;
using Xunit;
using SwearWords = Talmevel.Shared.Helpers.SwearWordFilter.SwearWordFilter;

namespace Talmevel.Tests.Common
{
    public class BaseLibraryTests
    {
        /// <summary>
        /// Parsed from upper-case text, while the expected keys below use the lower-case form, so
        /// the helpers must lowercase the GUIDs.
        /// </summary>
        private static readonly Guid Session = Guid.Parse("8D3C6F0E-1B2A-4C5D-9E8F-0A1B2C3D4E5F");
        private static readonly Guid Stream = Guid.Parse("11111111-2222-3333-4444-555555555555");

        [Fact]
        public void FileLocations_BuildsLowercaseObjectKeys_AndRecognisesFolderKeys()
        {
            string session = "8d3c6f0e-1b2a-4c5d-9e8f-0a1b2c3d4e5f";
            // Histogram key: the lower-case session folder, then the stream GUID with .hist.dat,
            // joined by Path.Combine.
            Assert.Equal(Path.Combine(session, "11111111-2222-3333-4444-555555555555.hist.dat"), FileLocations.HistogramObjectKey(Session, Stream));
            // The lower-case stream GUID, then .EDIT, then the extension for MediaFileType.mp4.
            Assert.Equal("11111111-2222-3333-4444-555555555555.EDIT.mp4", FileLocations.PrimaryStreamEditFilename(Stream, MediaFileType.mp4));

            // Passing Stream twice gives the GUID twice, joined by '-', under the session folder,
            // with .hls and a trailing '/'.
            string podcastFolder = FileLocations.StreamingPodcastFolderObjectKey(Session, Stream, Stream, MediaFileType.hls);
            Assert.Equal(session + "/11111111-2222-3333-4444-555555555555-11111111-2222-3333-4444-555555555555.hls/", podcastFolder);
            // The folder key ends with '/' and is reported as a folder; the histogram key does not
            // and is not.
            Assert.True(FileLocations.IsS3FolderObjectKey(podcastFolder));
            Assert.False(FileLocations.IsS3FolderObjectKey(FileLocations.HistogramObjectKey(Session, Stream)));
        }

        [Fact]
        public void MediaTypesHelper_MapsFileNamesToTypes_WhoseDescriptionGivesExtensionAndMime()
        {
            // Extension matching ignores case and the directory part, and .m4v counts as mp4.
            Assert.Equal(MediaFileType.mp4, MediaTypesHelper.MediaFileTypeFromFilename(@"c:\rec\A.M4V"));
            Assert.Equal(MediaFileType.ism, MediaTypesHelper.MediaFileTypeFromFilename("video.ismv"));
            // A .hist.dat ending wins over the .ism inside the name.
            Assert.Equal(MediaFileType.hist, MediaTypesHelper.MediaFileTypeFromFilename("stream.ism.hist.dat"));
            Assert.Equal(MediaFileType.manifest, MediaTypesHelper.MediaFileTypeFromFilename("stream.ismc"));
            Assert.Equal(MediaFileType.unknown, MediaTypesHelper.MediaFileTypeFromFilename("notes.txt"));

            // The primary description packs the extension and the MIME type into one
            // comma-separated string.
            Assert.Equal(".mov,video/quicktime", MediaFileType.mov.GetPrimaryDescription());
            Assert.Equal(".hist,text/xml", MediaFileType.hist.GetPrimaryDescription());
            Assert.Equal(ContainerType.MP4, MediaTypesHelper.Convert(MediaFileType.mp4));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TalmevelSerializer_RoundTripsAMediaFile(bool binary)
        {
            // A nested list with one video content checks that child objects survive the round
            // trip too.
            var file = new MediaFile("session/stream.mp4")
            {
                VideoContents = new List<VideoFileContent> { new VideoFileContent { Width = 1280, Height = 720, Bitrate = 1500000 } },
            };

            // Both forms go through a string; the Theory runs once with binary false and once with
            // true.
            string text = TalmevelSerializer.StringSerialize(file, binary);
            MediaFile copy = TalmevelSerializer.Deserialize<MediaFile>(text, binary);

            Assert.Equal("session/stream.mp4", copy.Location);
            Assert.Equal(1280, copy.VideoContents.Single().Width);
            Assert.Equal(1500000, copy.VideoContents.Single().Bitrate);
        }

        [Fact]
        public void TalmevelSerializer_StripInvalidXmlCharacters_KeepsCharactersOutsideTheBmp()
        {
            Assert.Equal("caf\u00e9 \U0001F600 b", TalmevelSerializer.StripInvalidXmlCharacters("caf\u00e9 \U0001F600\u0001b"));
        }

        [Fact]
        public void MediaException_KeepsPermafailAndHresult_ThroughTheBinaryFormatter()
        {
            // A round trip through a MemoryStream checks that the permafail flag and the HRESULT
            // travel with the exception's serialized state.
            var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            using (var buffer = new MemoryStream())
            {
                formatter.Serialize(buffer, new MediaException("corrupt upload", true, 0x80004005u));
                buffer.Position = 0;
                ErrorResults.GetHresultAndPermafailedFromException((Exception)formatter.Deserialize(buffer), out uint? hresult, out bool permafail);

                Assert.True(permafail);
                Assert.Equal(0x80004005u, hresult);
            }
        }

        [Fact]
        public void ProgressTree_ReportsTheWeightedProgressToTheNotifier()
        {
            // Weights: encode 3 and package 1 under the root; inside package, thumbnails 1 and an
            // already completed tracker 1.
            var root = new ProgressNode();
            ProgressTracker encode = root.CreateTracker(3.0);
            ProgressNode package = root.CreateNode(1.0);
            ProgressTracker thumbnails = package.CreateTracker(1.0);
            package.CreateTracker(1.0).MarkAsComplete();

            // The expected value below takes encode as 0.5. Thumbnails' 1.7 is clamped to 1.0, so
            // package is (1.0 + 1.0) / 2 = 1.0 and the root is (3 × 0.5 + 1 × 1.0) / 4 = 0.625.
            encode.HandleProgressUpdate(new EncodeProgress(60, 30, DateTime.UtcNow));
            thumbnails.ClampAndSetProgress(1.7);

            // The callback may run off the test thread, so it locks the list and then signals the
            // event once a value is in.
            var reported = new List<double>();
            using (var received = new ManualResetEventSlim())
            using (var notifier = new ProgressNotifier(root, (sender, progress) => { lock (reported) reported.Add(progress); received.Set(); }, TimeSpan.FromMilliseconds(20)))
            {
                notifier.Start();
                // Waits up to 5 s for the first report from the 20 ms notifier, then stops it.
                Assert.True(received.Wait(TimeSpan.FromSeconds(5)));
                notifier.Stop();
                Assert.False(notifier.IsRunning);
            }

            // Only the first report is checked, to 6 decimal places.
            Assert.Equal((3 * 0.5 + 1 * 1.0) / 4, reported.First(), 6);
        }

        [Fact]
        public void ValidationAndFilterHelpers()
        {
            // A bare address passes; a display-name form and a non-ASCII local part fail.
            Assert.True(EmailValidator.IsValidEmail("first.last@example.edu"));
            Assert.False(EmailValidator.IsValidEmail("First Last <first.last@example.edu>"));
            Assert.False(EmailValidator.IsValidEmail("ünicode@example.edu"));

            Assert.False(SwearWords.ShouldSanitize("Lecture!"));

            // The parameter goes into a new query placed before the #t=10 fragment, not after it.
            string url = UrlHelpers.AppendParameters("https://host/Talmevel/Pages/Viewer.aspx#t=10", "id=5");
            Assert.Equal("https://host/Talmevel/Pages/Viewer.aspx?id=5#t=10", url);
            // Only parameter a is removed; b=2 stays.
            Assert.Equal("https://host/a?b=2", UrlHelpers.RemoveQueryParameters(new Uri("https://host/a?a=1&b=2"), "a"));

            // Level parsing is exact: "3.1" gives L3_1, while a leading space fails and resets the
            // out value to Uninitialized. Profile parsing accepts "HIGH" for High.
            Assert.True(CodecTypeParser.TryParseVideoLevel("3.1", out VideoCodecLevel level));
            Assert.Equal(VideoCodecLevel.L3_1, level);
            Assert.False(CodecTypeParser.TryParseVideoLevel(" 3.1", out level));
            Assert.Equal(VideoCodecLevel.Uninitialized, level);
            Assert.True(CodecTypeParser.TryParseVideoProfile("HIGH", out VideoCodecProfile profile));
            Assert.Equal(VideoCodecProfile.High, profile);
        }

        [Fact]
        public void ExecuteWithRetry_RetriesUntilTheActionSucceeds_OrTheAttemptsRunOut()
        {
            int calls = 0;
            // With 3 attempts the action fails twice and succeeds on the third, so the result is
            // true, error is null and calls is 3.
            Assert.True(LanguageHelpers.ExecuteWithRetry(() => { if (++calls < 3) throw new IOException("busy"); }, 3, TimeSpan.Zero, out Exception error));
            Assert.Null(error);
            Assert.Equal(3, calls);

            calls = 0;
            // With 2 attempts that both throw, the result is false after exactly 2 calls, and
            // error holds an IOException.
            Assert.False(LanguageHelpers.ExecuteWithRetry(() => { calls++; throw new IOException("gone"); }, 2, TimeSpan.Zero, out error));
            Assert.Equal(2, calls);
            Assert.IsType<IOException>(error);
        }

        [Fact]
        public void TimeHelpers_ConvertFileTimeSeconds_AndRoundToPeriods()
        {
            var time = new DateTime(2021, 5, 17, 13, 45, 30, DateTimeKind.Utc);
            // Seconds since 1601-01-01 UTC.
            Assert.Equal(13265732730.0, time.ToSeconds());
            // 13265732730 = 153538 days × 86400 + 49530 s for 13:45:30; converting back must give
            // the same UTC DateTime.
            Assert.Equal(time, TimeHelpers.UtcSecondsToDateTime(13265732730.0));
            // RoundDown to Hour drops the 45:30; RoundUp to Month moves 17 May to midnight on 1
            // June.
            Assert.Equal(new DateTime(2021, 5, 17, 13, 0, 0, DateTimeKind.Utc), TimeHelpers.RoundDown(time, Period.Hour));
            Assert.Equal(new DateTime(2021, 6, 1, 0, 0, 0, DateTimeKind.Utc), TimeHelpers.RoundUp(time, Period.Month));
            Assert.True(TimeHelpers.IsInTimeWindow(new DateTime(2021, 5, 17, 23, 30, 0), TimeSpan.FromHours(23), TimeSpan.FromHours(2)));
        }

        [Fact]
        public void RecursivelyDeleteOldFilesAndFolders_DeletesOldEntries_AndKeepsFoldersWithRecentOnes()
        {
            // A fresh, uniquely named folder under the temp path, removed in finally.
            string root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                // Files dated 10 days back count as old against a cutoff of 1 day back; new.log
                // keeps its current write time.
                DateTime old = DateTime.UtcNow.AddDays(-10);
                string oldFolder = Directory.CreateDirectory(Path.Combine(root, "old", "deeper")).FullName;
                File.WriteAllText(Path.Combine(oldFolder, "a.log"), "x");
                File.SetLastWriteTimeUtc(Path.Combine(oldFolder, "a.log"), old);
                string keptFolder = Directory.CreateDirectory(Path.Combine(root, "kept")).FullName;
                File.WriteAllText(Path.Combine(keptFolder, "old.log"), "x");
                File.SetLastWriteTimeUtc(Path.Combine(keptFolder, "old.log"), old);
                File.WriteAllText(Path.Combine(keptFolder, "new.log"), "x");

                // old/deeper holds only an old file, so a.log, deeper and old all go; kept loses
                // old.log but stays because new.log is recent.
                Assert.True(FileHelpers.RecursivelyDeleteOldFilesAndFolders(root, DateTime.UtcNow.AddDays(-1), actuallyDelete: true));

                Assert.False(Directory.Exists(Path.Combine(root, "old")));
                Assert.Equal(new[] { "new.log" }, Directory.GetFiles(keptFolder).Select(Path.GetFileName));
            }
            finally
            {
                // A recursive delete, so the test leaves nothing behind even when an assertion
                // fails.
                Directory.Delete(root, true);
            }
        }
    }
}

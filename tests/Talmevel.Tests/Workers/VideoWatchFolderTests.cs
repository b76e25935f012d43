/*
 * Runs the video watch folder worker over two watch folders, one for Skype and one for
 * GoToMeeting. The files are a finished recording, one still being written, and a GoToMeeting
 * recording with an older .panskypestate file. The worker copies each finished video into a new
 * folder under the UCS upload folder with a session XML and an upload state of NotStarted. It then
 * marks the video's import state Completed. The test checks the copy, the title and date taken
 * from the file name, and that the older state's target folder is reused.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Talmevel.Recorder.Properties;
using Talmevel.Server.Services;
using Talmevel.SkypeWatchFolder;
using Talmevel.UCSWatchFolder;
using Talmevel.VideoWatchFolder;
using Xunit;

namespace Talmevel.Tests.Workers
{
    public class VideoWatchFolderTests : WorkerTests
    {
        [Fact]
        public void FinishedVideos_AreHandedToTheUcsUploadFolder_WithTheirSession_AndTheirImportStateKept()
        {
            // Both folders live under RecordingFolder and are turned on in the saved settings.
            string skype = Directory.CreateDirectory(Path.Combine(RecordingFolder, "Lync Recordings")).FullName;
            string gotomeeting = Directory.CreateDirectory(Path.Combine(RecordingFolder, "GoToMeeting")).FullName;
            SystemSettings.Default.Server = "talmevel.example";
            SystemSettings.Default.UCSUploadFolderId = Guid.NewGuid();
            SystemSettings.Default.SkypeWatchFolderEnabled = true;
            SystemSettings.Default.SkypeWatchFolderPath = skype;
            SystemSettings.Default.GoToMeetingWatchFolderEnabled = true;
            SystemSettings.Default.GoToMeetingWatchFolderPath = gotomeeting;
            SystemSettings.Default.Save();

            // A finished Skype recording, one still being written, and a GoToMeeting recording an older version began
            // (its .panskypestate names the upload folder it chose).
            string lecture = Video(skype, "Class - 2012-11-14 10.27", TimeSpan.FromMinutes(5));
            // A zero age gives the file a last write time of now. The expected results treat it as
            // still being written, so it gets no import state and no upload folder.
            string recording = Video(skype, "Still recording", TimeSpan.Zero);
            string meeting = Video(gotomeeting, "11.14.2012 10.27 AM GoToMeeting", TimeSpan.FromMinutes(5));
            // An InProgress state written beside the GoToMeeting file. Its TargetFolderName is
            // where the upload is expected to go.
            var old = new PanSkypeState(PanSkypeStatus.InProgress);
            old.SerializeSelf(Path.ChangeExtension(meeting, PanSkypeState.DefaultExtension));

            // The 200 ms interval is set directly on the worker's settings so that scans repeat
            // quickly.
            Talmevel.VideoWatchFolder.Properties.Settings.Default["SkypeFolderInterval"] = TimeSpan.FromMilliseconds(200);
            string uploads = UCSWatchFolderWorker.EnsureUCSWatchFolder();
            var worker = new VideoWatchFolderWorker();
            worker.RunInService();
            // Waits for two session XML files, one for each finished recording.
            Until(() => Directory.GetFiles(uploads, "*.xml", SearchOption.AllDirectories).Length == 2);
            Stop(worker);

            Assert.Equal(2, Directory.GetDirectories(uploads).Length);
            // The import state is looked up by the video path without its extension.
            Assert.True(ImportState.TryDeserialize(Path.ChangeExtension(lecture, null), out ImportState state));
            Assert.Equal(ImportStatus.Completed, state.Status);
            string lectureFolder = Path.Combine(uploads, state.TargetFolderName);
            Assert.Equal(File.ReadAllBytes(lecture), File.ReadAllBytes(Path.Combine(lectureFolder, Path.GetFileName(lecture))));
            TalmevelSession session;
            using (var xml = File.OpenRead(Path.Combine(lectureFolder, "Class - 2012-11-14 10.27.xml")))
            {
                session = (TalmevelSession)new XmlSerializer(typeof(TalmevelSession)).Deserialize(xml);
            }

            Assert.Equal("Class - 2012-11-14 10.27", session.Title);
            // The date comes from the file name, read as local time. Both sides are converted to
            // UTC before comparing.
            Assert.Equal(new DateTime(2012, 11, 14, 10, 27, 0, DateTimeKind.Local).ToUniversalTime(), session.Date.ToUniversalTime());
            Assert.Equal(Path.GetFileName(lecture), session.Videos.Single().Filename.Single().LocalFilename);
            Assert.Equal(TalmevelSessionVideoType.Mp4, session.Videos.Single().Type);
            // The new folder's upload state is NotStarted, so the UCS worker will pick it up
            // later.
            Assert.Equal(UCSUploadStatus.NotStarted, new UploadDirectory(lectureFolder, "talmevel.example", Guid.Empty).UploadState.Status);

            // The older state is migrated: the upload goes to the folder it named.
            Assert.True(File.Exists(Path.Combine(uploads, old.TargetFolderName, Path.GetFileName(meeting))));
            Assert.True(ImportState.TryDeserialize(Path.ChangeExtension(meeting, null), out state));
            Assert.Equal(ImportStatus.Completed, state.Status);
            // The recording still being written has no .panimportstate beside it.
            Assert.False(File.Exists(Path.ChangeExtension(recording, ".panimportstate")));
        }

        private static string Video(string folder, string name, TimeSpan age)
        {
            string path = Path.Combine(folder, name + ".mp4");
            File.WriteAllBytes(path, Enumerable.Range(0, 4096).Select(i => (byte)i).ToArray());
            // Moving the last write time back by age controls whether the worker treats the file
            // as finished.
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow - age);
            return path;
        }
    }
}

// PENDING: placeholders until 001, 006 and 013 (the upload-service workers, issue 17, branch workers) land (only what 008
// calls). The lead removes them.
namespace Talmevel.VideoWatchFolder
{
    public class VideoWatchFolderWorker : System.IDisposable
    {
        public void RunInService() { }
        public void Dispose() { }
    }
}

namespace Talmevel.VideoWatchFolder.Properties
{
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();
        public string SkypeWatchFolderDefault => null;
        public string GoToMeetingWatchFolderDefault => null;
    }
}

namespace Talmevel.UCSWatchFolder
{
    public class UCSWatchFolderWorker : System.IDisposable
    {
        public void RunInService() { }
        public void Dispose() { }
    }
}

namespace Talmevel.EventLogUploader
{
    public enum EventLogUploaderHost
    {
        WindowsRecorder,
        RemoteRecorder,
    }

    public class EventLogUploaderWorker : System.IDisposable
    {
        public EventLogUploaderWorker(EventLogUploaderHost eventLogUploaderHost, System.Func<bool, System.Net.Cookie> getAuthCookieFunc) { }
        public void RunInService() { }
        public void Dispose() { }
    }
}

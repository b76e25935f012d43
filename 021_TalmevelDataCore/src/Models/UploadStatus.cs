namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// State of an upload (Upload.State). Pending is 0, so an upload whose state was never set does not read as
    /// complete.
    /// </summary>
    public enum UploadStatus
    {
        Pending = 0,
        Complete,
    }
}

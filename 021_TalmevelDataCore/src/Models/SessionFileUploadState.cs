/*
 * Session file upload states, stored as a short and numbered from zero.
 */
namespace Talmevel.Data.Core.Models
{
    public enum SessionFileUploadState : short
    {
        PendingUpload = 0,
        Uploading,
        Complete,
        Cancelled,
    }
}

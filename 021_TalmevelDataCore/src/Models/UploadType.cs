/*
 * Upload kinds; Uninitialized takes int.MaxValue rather than zero, so default(UploadType) is
 * Stream.
 */
namespace Talmevel.Data.Core.Models
{
    public enum UploadType
    {
        Stream = 0,
        Session = 1,
        Uninitialized = int.MaxValue,
    }
}

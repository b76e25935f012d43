/*
 * UnknownFailure is -1, so the zero default is Success, not a failure.
 */
namespace Talmevel.Data.Public.Models
{
    public enum MeetingIntegrationAuthStatus
    {
        UnknownFailure = -1,
        Success = 0,
        AlreadyExists = 1,
        Unauthorized = 2,
        OneDrivePermissionRequired = 3
    }
}

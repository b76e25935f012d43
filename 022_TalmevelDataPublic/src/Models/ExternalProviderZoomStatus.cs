/*
 * Zoom statuses 0 to 10, each with an EnumDescription equal to its name. Values 0 to 2 match the
 * same-named members of ExternalProviderMeetingIntegrationStatus. Disabled, however, is 6 here and
 * 3 there, so casting between the two enums maps it to a different member.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Public.Models
{
    public enum ExternalProviderZoomStatus
    {
        [EnumDescription("Created")]
        Created = 0,
        [EnumDescription("HasValidOAuthCredentials")]
        HasValidOAuthCredentials = 1,
        [EnumDescription("InvalidOAuthToken")]
        InvalidOAuthToken = 2,
        [EnumDescription("ZoomApiNotResponding")]
        ZoomApiNotResponding = 3,
        [EnumDescription("ClientIdOrSecretProblem")]
        ClientIdOrSecretProblem = 4,
        [EnumDescription("InitialOAuthHandshakeFailed")]
        InitialOAuthHandshakeFailed = 5,
        [EnumDescription("Disabled")]
        Disabled = 6,
        [EnumDescription("UnknownError")]
        UnknownError = 7,
        [EnumDescription("Deauthorized")]
        Deauthorized = 8,
        [EnumDescription("UnsupportedFreeZoomAccount")]
        UnsupportedFreeZoomAccount = 9,
        [EnumDescription("InsufficientTokenPermissions")]
        InsufficientTokenPermissions = 10,
    }
}

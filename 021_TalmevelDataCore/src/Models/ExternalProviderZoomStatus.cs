/*
 * Names the states of a Zoom external-provider connection, each tagged with an EnumDescription
 * whose text is exactly the member name.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum ExternalProviderZoomStatus
    {
        /// <summary>
        /// First member, so its value is 0: a field of this type that was never set reads as
        /// Created.
        /// </summary>
        [EnumDescription("Created")]
        Created,
        [EnumDescription("HasValidOAuthCredentials")]
        HasValidOAuthCredentials,
        [EnumDescription("InvalidOAuthToken")]
        InvalidOAuthToken,
        [EnumDescription("ZoomApiNotResponding")]
        ZoomApiNotResponding,
        [EnumDescription("ClientIdOrSecretProblem")]
        ClientIdOrSecretProblem,
        [EnumDescription("InitialOAuthHandshakeFailed")]
        InitialOAuthHandshakeFailed,
        [EnumDescription("Disabled")]
        Disabled,
        [EnumDescription("UnknownError")]
        UnknownError
    }
}

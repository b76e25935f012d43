/*
 * Integration statuses 0 to 4. Each has an EnumDescription equal to its own name, so a description
 * lookup returns the member name.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Public.Models
{
    public enum ExternalProviderMeetingIntegrationStatus
    {
        [EnumDescription("Created")]
        Created = 0,
        [EnumDescription("HasValidOAuthCredentials")]
        HasValidOAuthCredentials = 1,
        [EnumDescription("InvalidOAuthToken")]
        InvalidOAuthToken = 2,
        [EnumDescription("Disabled")]
        Disabled = 3,
        [EnumDescription("InvalidExternalConfiguration")]
        InvalidExternalConfiguration = 4,
    }
}

/*
 * Identity provider kinds, each carrying an EnumDescription display text. Every member has an
 * explicit number, and the numbers are not contiguous: 3, 4 and 6 are unused, so a new member
 * needs a number chosen by hand rather than the next position. Unknown is 18, not 0; the default
 * value of this type is Other.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data.Core.Models
{
    public enum IdProviderType
    {
        [EnumDescription("Other")]
        Other = 0,

        [EnumDescription("Blackboard")]
        Blackboard = 1,

        [EnumDescription("Moodle")]
        Moodle = 2,

        [EnumDescription("Sakai")]
        Sakai = 5,

        [EnumDescription("SAML 2.0 auth")]
        SAML20 = 7,

        [EnumDescription("Canvas")]
        Canvas = 8,

        [EnumDescription("BLTI")]
        BLTI = 9,

        [EnumDescription("Desire2Learn")]
        Desire2Learn = 10,

        [EnumDescription("SharePoint")]
        SharePoint = 11,

        [EnumDescription("Jive")]
        Jive = 12,

        [EnumDescription("Salesforce")]
        Salesforce = 13,

        [EnumDescription("Internal")]
        Internal = 14,

        [EnumDescription("ActiveDirectory")]
        ActiveDirectory = 15,

        [EnumDescription("Unified")]
        Unified = 16,

        [EnumDescription("Anonymous")]
        Anonymous = 17,

        [EnumDescription("Unknown")]
        Unknown = 18,

        [EnumDescription("BlackboardUltra")]
        BlackboardUltra = 19,

        [EnumDescription("GoogleSSO")]
        GoogleSSO = 20,

        [EnumDescription("EmailDomain")]
        EmailDomain = 21
    }
}

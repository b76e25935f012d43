/*
 * Where a contract's servers are deployed, with display text supplied through EnumDescription.
 * Values are explicit and run from 0 to 7 without gaps, and CloudUnspecified = 0 is the default.
 */
using Talmevel.Shared.DescriptiveEnum;

namespace Talmevel.Data
{
    public enum ContractServerLocation
    {
        [EnumDescription("Cloud Unspecified")]
        CloudUnspecified = 0,
        [EnumDescription("Customer Deployed")]
        CustomerDeployed = 1,
        [EnumDescription("Cloud North America")]
        CloudNorthAmerica = 2,
        [EnumDescription("Cloud Europe")]
        CloudEurope = 3,
        [EnumDescription("Cloud Asia Pacific")]
        CloudAsiaPacific = 4,
        [EnumDescription("Cloud Canada")]
        CloudCanada = 5,
        [EnumDescription("Cloud Australia")]
        CloudAustralia = 6,
        [EnumDescription("Cloud Beta")]
        CloudBeta = 7,
    }
}

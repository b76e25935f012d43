/*
 * Numbers the caption vendor identifiers explicitly as 1 and 2, so the default value zero matches
 * no vendor.
 */
using Talmevel.Shared.DescriptiveEnum;


namespace Talmevel.Shared
{
    /// <summary>
    /// Caption vendor identifiers.
    /// </summary>
    public enum OEMCaptionVendors
    {
        [EnumDescription("Cielo")] Cielo = 1,
        [EnumDescription("Verbit")] Verbit = 2,
    }
}

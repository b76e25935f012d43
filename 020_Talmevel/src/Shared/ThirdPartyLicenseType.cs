namespace Talmevel.Shared
{
    /// <summary>
    /// Values correspond to the numbers stored in the database. This number cannot be changed
    /// due to analytics constraints.
    /// </summary>
    public enum ThirdPartyLicenseType : byte
    {
        /// <summary>
        /// Unknown must stay zero to preserve and be compatible with the current values in the database
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Maps to old license types from the first version of OcrService.
        /// </summary>
        Omnipage = 1,

        /// <summary>
        /// Maps to old license types from the first version of OcrService.
        /// </summary>
        Vecsys = 2
    }
}

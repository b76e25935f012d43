namespace Talmevel.Data
{
    /// <summary>
    /// Enumeration to map to DB column values, which can be highly useful for passing around db column values
    /// </summary>
    public enum ServiceContractLevel
    {
        /// <summary>
        /// Values step by 10 to match database column values; keep them unchanged.
        /// </summary>
        None = 0,
        Cypress = 10,
        Jade = 20,
        Emerald = 30,
    }
}

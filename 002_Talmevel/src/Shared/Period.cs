namespace Talmevel.Shared
{
    /// <summary>
    /// Time period units
    /// </summary>
    // Changing the order of these enums will likely break other parts of the code
    public enum Period : byte
    {   
        /// <summary>
        /// Seconds
        /// </summary>
        Second = 0,

        /// <summary>
        /// Minutes
        /// </summary>
        Minute = 1,

        /// <summary>
        /// Hours
        /// </summary>
        Hour = 2,

        /// <summary>
        /// Days
        /// </summary>
        Day = 3,

        /// <summary>
        /// Weeks
        /// </summary>
        Week = 4,

        /// <summary>
        /// Months
        /// </summary>
        Month = 5,

        /// <summary>
        /// Quarters (3 Months)
        /// </summary>
        Quarter = 6,

        /// <summary>
        /// Years
        /// </summary>
        Year = 7
    }
}

namespace Talmevel.Data
{
    /// <summary>
    /// Defines the different states a sharing connection can be in.
    /// </summary>
    public enum SharingConnectionType
    {
        /// <summary>
        /// Pending is 0, so a new connection starts as pending.
        /// </summary>
        Pending = 0,
        Active  = 1,
    }
}

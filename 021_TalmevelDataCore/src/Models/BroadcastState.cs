namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// The state that a broadcast (Session? or SessionFile?) is in
    /// </summary>
    public enum BroadcastState
    {
        /// <summary>
        /// No broadcast is present.
        /// </summary>
        Empty = 0,

        Pending = 1,

        Broadcasting = 2,
    }
}

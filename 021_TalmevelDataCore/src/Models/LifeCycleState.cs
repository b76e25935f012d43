namespace Talmevel.Data.Core.Models
{
    /// <summary>
    /// Soft lifecycle states.  When adding here make sure PublicLifeCycleState also has the new value as there the soft deleted states aren't public-facing so we don't output these to the public APIs
    /// </summary>
    public enum LifeCycleState
    {
        /// <summary>
        /// Active is zero, the default; a new value here must also be added to
        /// PublicLifeCycleState.
        /// </summary>
        Active = 0,
        Deleted = 1,
        PermanentlyDeleted = 2,
        UnexpectedError = 3,
        Pending = 4,
        Erased = 5,
        ErasureError = 6,
        Archived = 7,
        WaitingForPermanentDeletion = 8,
    }
}

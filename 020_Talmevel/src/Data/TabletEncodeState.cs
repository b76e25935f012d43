namespace Talmevel.Data
{
    /// <summary>
    /// Enumerates the states an encode job can be in, in regard to the associated session
    /// Tablet encodes may not be available depending on site settings
    /// session might not have the requisite streams, or we might have already had a failure in another encode
    /// There has been a failure in the Tablet encode
    /// Mirrors SiteParametersLoggingHelper.SetTabletEncodeState
    /// </summary>
    public enum TabletEncodeState
    {
        /// <summary>
        /// States are stored as numbers mirroring SiteParametersLoggingHelper.SetTabletEncodeState;
        /// keep both in sync.
        /// </summary>
        NoAccessNoJob = 0,
        JobAwaitingQueueing = 1,
        JobQueued = 2,
        JobFailed = 3
    }
}

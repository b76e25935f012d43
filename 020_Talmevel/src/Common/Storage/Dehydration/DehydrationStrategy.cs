namespace Talmevel.Common.Storage.Dehydration
{
    /// <summary>
    /// Disabled is first and so is the default value 0.
    /// </summary>
    public enum DehydrationStrategy
    {
        /// <summary>
        /// No actions will be taken by internal dehydration processes.  Cloud Services still govern most credential deletion.
        /// </summary>
        Disabled,
        /// <summary>
        /// Asset/data deletion will be logged however no deletion will actually occur.  Use this to validate performance of the deletion process before committing to actually deleting data.
        /// </summary>
        DryRun,
        /// <summary>
        /// Session asset certificates/keys and stream delivery creds will actually be deleted within the user's specified AffiliationId.
        /// </summary>
        Delete,
    }
}

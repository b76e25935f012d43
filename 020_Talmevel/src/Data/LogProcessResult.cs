namespace Talmevel.Data
{
    /// <summary>
    /// The various states a log can be in while processing/after processing
    /// </summary>
    public enum LogProcessResult
    {
        /// <summary>
        /// Unprocessed is 0, so a newly created default value means not yet processed.
        /// </summary>
        Unprocessed = 0,
        Processed = 1,
        ProcessedWithFailure = 2,
    }
}

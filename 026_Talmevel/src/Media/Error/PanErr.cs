namespace Talmevel.Media.Error
{
    /// <summary>
    /// Ok is 0, so a default value reads as success.
    /// </summary>
    public enum PanErr
    {
        Ok = 0,
        Fail = 1,
        Interrupted = 2,
        TimedOut = 3,
        InvalidHandle = 4,
        NotAvailable = 5,
        InsufficientMemory = 6,
    }
}

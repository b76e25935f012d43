/*
 * Result codes where Ok is zero and the rest name separate failure kinds.
 */
namespace Talmevel.Error
{
    public enum PanErr
    {
        Ok = 0,
        Fail,
        Interrupted,
        TimedOut,
        InvalidHandle,
    }
}

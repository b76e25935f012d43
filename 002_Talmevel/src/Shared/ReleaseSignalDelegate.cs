namespace Talmevel.Shared
{
    /// <summary>
    /// A mutex (Released or an AdvanceSegment) that released needs to be passed back through here
    /// </summary>
    public delegate void ReleaseSignalDelegate(PassiveMutex mutex);
}

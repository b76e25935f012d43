/*
 * Recording stages in declared order, from setup to completion.
 */
namespace Talmevel.Recorder
{
    public enum RecordingStates
    {
        Setup,
        CreatingPublishingPoint,
        StartingDevices,
        Recording,
        StoppingDevices,
        RecordingComplete
    }
}
